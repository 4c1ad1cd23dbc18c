// Stand-in for the Unity 4 engine: saved data, assets, scenes, input, camera, sound and the
// plain components and assets the game calls. There is no device: nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Writes nothing, unlike Unity, which stores the values on disk.
        /// </summary>
        public static void Save()
        {
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>
        /// A text file under the game's Resources folder (copied beside the build) as a TextAsset,
        /// or an asset the host registered at that path; else null, as for a missing asset.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (EngineHost.assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder)) return null;
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                TextAsset text = new TextAsset();
                text.name = Path.GetFileName(path);
                text.bytes = File.ReadAllBytes(file);
                return text;
            }
            return null;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;

        public static void LoadLevelAsync(string levelName)
        {
            // The name changes at once and no scene is loaded; in Unity the level loads over later
            // frames and the name changes only then.
            loadedLevelName = levelName;
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum TouchPhase
    {
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches
        {
            get { return EngineHost.touches; }
        }

        public static int touchCount
        {
            get { return EngineHost.touches.Length; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed, settable width; Unity reports the real screen's width.
        /// </summary>
        public static int width = 960;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject camera = GameObject.Find("Main Camera");
                return camera == null ? null : camera.GetComponent<Camera>();
            }
        }

        /// <summary>One world unit a pixel, the camera at the origin.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        /// <summary>A one-shot sound leaves the source's own clip as it is.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Mesh : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public class BoxCollider : Component
    {
        public Vector3 size;
    }

    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
