using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene, with its PlayerPrefs in a fresh temporary file.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

    protected GameTest()
    {
        PlayerPrefs.filePath = prefsFile;
        EngineLoop.Reset();
        Debug.logs.Clear();
    }

    public void Dispose()
    {
        PlayerPrefs.filePath = null;
        File.Delete(prefsFile);
    }
}
