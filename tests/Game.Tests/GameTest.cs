// Base of the tests: a fresh engine for each test, PlayerPrefs in a temporary file, a device online.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(folder);
        Application.persistentDataPath = folder;
        PlayerPrefs.FilePath = Path.Combine(folder, "prefs.txt");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.systemLanguage = SystemLanguage.English;
        Engine.Reset();
    }

    /// <summary>Sets a serialized field, a private or inherited one too, as the Unity inspector does.</summary>
    public static void Set(object target, string field, object value)
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        Type t = target.GetType();
        while (t.GetField(field, all) == null) t = t.BaseType;
        t.GetField(field, all).SetValue(target, value);
    }

    /// <summary>Taps a button, as the event system does.</summary>
    public static void Click(Component button) { button.GetComponent<Button>().OnPointerClick(new PointerEventData(null)); }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(folder, true);
    }
}
