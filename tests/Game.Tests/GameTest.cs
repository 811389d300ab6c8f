// Base of the tests: a fresh engine for each test, PlayerPrefs in a temporary file, a device online.
using System;
using System.IO;
using UnityEngine;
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

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(folder, true);
    }
}
