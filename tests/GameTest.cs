using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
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

    /// <summary>Saved progress: the level to play next (c, s, l) and the value of the last level passed; the guides done.</summary>
    protected static void SavedProgress(int c, int s, int l, int finished)
    {
        PlayerPrefs.SetInt("SolvedChapterIndex", c);
        PlayerPrefs.SetInt("SolvedSectionIndex", s);
        PlayerPrefs.SetInt("SolvedLevelIndex", l);
        PlayerPrefs.SetInt("_Finish_lv_value_key", finished);
        foreach (string guide in new[] { "isNG", "isExtraWord", "isStar", "isButterfly" }) PlayerPrefs.SetInt(guide, 1);
    }

    /// <summary>Starts the game from its boot object, as the host does, and runs it for a while.</summary>
    protected static void Boot(float seconds = 3f)
    {
        new GameObject("GameBoot").AddComponent<GameBoot>();
        EngineLoop.Run(seconds);
    }

    /// <summary>From the boot, with today's daily reward already taken so the start screen has no pop-up.</summary>
    protected static void BootWithoutDaily()
    {
        PlayerPrefs.SetInt("year", DateTime.Today.Year);
        PlayerPrefs.SetInt("month", DateTime.Today.Month);
        PlayerPrefs.SetInt("day", DateTime.Today.Day);
        Boot();
    }

    /// <summary>The player presses Back (Escape); the game runs on for a second.</summary>
    protected static void PressEscape()
    {
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step();
        EngineLoop.Run(1f);
    }

    /// <summary>From the boot, the start screen's Play opens the current level; guideDone skips the first-level guide.</summary>
    protected static CreateGameLevel OpenLevel(bool guideDone = true)
    {
        if (guideDone) PlayerPrefs.SetInt("isNG", 1);
        Boot();
        StartUIManager.Instance.GetComponent<PlayButtonUIManager>().OnPlayButtonClick();
        EngineLoop.Run(2f);
        return CreateGameLevel.Instance;
    }

    /// <summary>Presses the word's first wheel letter, enters the others and releases, as a finger does.</summary>
    protected static void Spell(string word)
    {
        var used = new List<GameObject>();
        foreach (char c in word)
            used.Add(CreateGameLevel.Instance.words.First(w => !used.Contains(w) && w.GetComponent<Picture>().ImageName == c.ToString()));
        used[0].GetComponent<WordDrawLine>().OnPointerDown(new PointerEventData(null));
        used[0].GetComponent<ClearDrawLine>().OnPointerDown(new PointerEventData(null));
        foreach (GameObject letter in used.Skip(1)) letter.GetComponent<WordDrawLine>().OnPointerEnter(new PointerEventData(null));
        used[0].GetComponent<ClearDrawLine>().OnPointerUp(new PointerEventData(null));
        EngineLoop.Run(1f);
    }

    /// <summary>A grid row as "status:letter" per cell.</summary>
    protected static string Row(CreateGameLevel level, int answer) =>
        string.Join(",", level.cell_maxtrix[answer].Select(c => c.status + ":" + c.square.word));

    /// <summary>Watches the video that is showing to its end, or cuts it short.</summary>
    protected static void Watch(bool toTheEnd)
    {
        GameObject video = (GameObject)typeof(EditorAdProvider).GetField("_videoAd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdProviderCaptain.getInstance());
        Assert.True(video.activeSelf);
        video.transform.Find(toTheEnd ? "Reward" : "Interrupt").GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>The store's answer that a purchase is paid (the native side is absent here).</summary>
    protected static void Pay(string productId)
    {
        typeof(SDKBridge).GetMethod("Message", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(SDKBridge.GetInstance(), new object[] { productId });
    }

    public void Dispose()
    {
        PlayerPrefs.filePath = null;
        File.Delete(prefsFile);
    }
}
