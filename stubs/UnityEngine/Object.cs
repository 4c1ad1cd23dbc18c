// Stand-in for the Unity 4 engine (UnityEngine.dll), written for this project's build and tests:
// a scene of named GameObjects carrying components, with only the members the game calls.
// EngineHost.cs holds the host's side: frames, a fresh scene, prefabs and assets.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here; a component throws InvalidCastException, where
            // Unity copies the component's whole object and returns the copy's component.
            return EngineHost.Clone((GameObject)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here, while Unity applies it to the copy.
            GameObject copy = EngineHost.Clone((GameObject)original);
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null) EngineHost.DestroyLater(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null) EngineHost.DestroyNow(obj);
        }

        /// <summary>Keeps the object, with its children, through EngineHost.NewScene.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        internal bool kept;
        readonly Transform myTransform;

        public GameObject(string name)
        {
            this.name = name;
            myTransform = new Transform();
            myTransform.go = this;
            components.Add(myTransform);
            EngineHost.objects.Add(this);
        }

        public Transform transform
        {
            get { return myTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        internal bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // Prefabs, and everything under them, stay out of the scene.
        internal bool InScene
        {
            get { return !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.InScene); }
        }

        public void SetActive(bool value)
        {
            bool wasLive = InScene && activeInHierarchy;
            active = value;
            if (wasLive && !value) EngineHost.Disable(this);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T) return (T)c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            if (InScene) EngineHost.Call(c, "Awake");
            return c;
        }

        internal T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            T mine = GetComponent<T>();
            if (mine != null) return mine;
            foreach (Transform child in transform)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject o in EngineHost.objects)
            {
                if (o.name == name && o.InScene && o.activeInHierarchy) return o;
            }
            return null;
        }

        // Calls that method, private ones too, on each of the object's components.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                EngineHost.Call(c, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go == null ? null : go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return go.GetComponentInChildren<T>();
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            EngineHost.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEulerAngles); }
        }

        // Setting the parent keeps the world position, as the engine does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Only the world position is kept here; Unity keeps the world rotation and scale
                // too.
                Vector3 world = position;
                SetParent(value);
                position = world;
            }
        }

        internal void SetParent(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set { localPosition = parentTransform == null ? value : Vector3.Unscale(value - parentTransform.position, parentTransform.lossyScale); }
        }

        internal Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Transform FindChild(string name)
        {
            foreach (Transform child in children)
            {
                if (child.name == name) return child;
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
