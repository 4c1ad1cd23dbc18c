/*
 * Gives each test a fresh game. The constructor, which xUnit runs before each test, clears the
 * engine host and Messenger's listeners, saved prefs, SaveManager's static instance field, the
 * billing and SDK flags, and the loading target, then seeds Unity's random generator with 1.
 * Because all of this is shared static state, test parallelization is off for the assembly. Frame
 * is the only way tests move time forward.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh game: empty scene, no saved data, no listeners.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Restart();
        PlayerPrefs.DeleteAll();
        // Clears the private static field by reflection, so no SaveManager object from an earlier
        // test stays in it.
        typeof(SaveManager).GetField("saveManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Purchases fail until a test turns them on.
        CmBillingAndroid.Instance.SetPaysForTest(false);
        GUIGameManager.isInitMobileSDK = false;
        LoadingStr.LoadingName = null;
        // A fixed seed keeps random draws the same from run to run.
        UnityEngine.Random.InitState(1);
    }

    /// <summary>A fresh start of the game: no scene, no kept objects, no listeners.</summary>
    protected static void Restart()
    {
        EngineHost.Restart();
        ((IDictionary)typeof(Messenger).GetField("eventTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    protected static void Frame(int count = 1, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++) EngineHost.RunFrame(deltaTime);
    }

    protected static int ChildCount(GameObject go)
    {
        int n = 0;
        foreach (Transform child in go.transform) n++;
        return n;
    }

    protected static GameObject Child(GameObject go, int index)
    {
        foreach (Transform child in go.transform)
        {
            // Returns the direct child at that index, or null when there are fewer children.
            if (index-- == 0) return child.gameObject;
        }
        return null;
    }

    protected static bool Shown(Component window)
    {
        return window.transform.localPosition.x == 0;
    }

    /// <summary>Runs as on a phone whose language writes decimals with a comma.</summary>
    protected static void OnCommaDecimalDevice(System.Action run)
    {
        // The culture is restored in finally, so a failing action does not leave later tests on
        // de-DE.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try { run(); } finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
    }

    protected static Equip NewEquip(EquipTypeEnum type, int level, EquipQualityEnum quality)
    {
        Equip e = new Equip();
        e.InitEquip(type, level, quality);
        return e;
    }
}
