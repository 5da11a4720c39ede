using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh start of the program: an empty scene, the game's static state as
/// loaded, and its PlayerPrefs in a fresh temporary file.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

    protected GameTest()
    {
        NewStart();
    }

    /// <summary>A new start of the program on the same PlayerPrefs file.</summary>
    protected void NewStart()
    {
        PlayerPrefs.filePath = prefsFile;
        EngineLoop.Reset();
        ResetStatics();
        Debug.logs.Clear();
    }

    // The game's static fields as the program starts with them, put back before each test.
    private static readonly List<KeyValuePair<FieldInfo, object>> initialStatics = ReadStatics();

    private static List<KeyValuePair<FieldInfo, object>> ReadStatics()
    {
        var fields = new List<KeyValuePair<FieldInfo, object>>();
        foreach (Type t in typeof(GameData).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsLiteral && !f.IsInitOnly) fields.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
            }
        }
        return fields;
    }

    private static void ResetStatics()
    {
        foreach (var field in initialStatics)
        {
            object value = field.Value;
            if (value is Array array) value = array.Clone();
            else if (value is ICollection && value.GetType().IsGenericType) value = Activator.CreateInstance(value.GetType(), value);
            field.Key.SetValue(null, value);
        }
    }

    /// <summary>Starts the game from its boot object, as the host does, and runs it for a while.</summary>
    protected static void Boot(float seconds = 3f)
    {
        new GameObject("GameBoot").AddComponent<GameBoot>();
        EngineLoop.Run(seconds);
    }

    public void Dispose()
    {
        PlayerPrefs.filePath = null;
        File.Delete(prefsFile);
    }
}
