// The start: does the engine's part and no more. It points PlayerPrefs at a file kept between runs,
// puts the boot object in the scene, runs the frame loop for a bounded time and prints the state
// the game reached. Usage: dotnet run --project host [prefs-file] [seconds]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = Path.GetFullPath(args.Length > 0 ? args[0] : "playerprefs.json");
        float seconds = args.Length > 1 ? float.Parse(args[1]) : 5f;
        Console.WriteLine("PlayerPrefs file: " + prefs);
        PlayerPrefs.filePath = prefs;
        EngineLoop.Reset();
        new GameObject("GameBoot").AddComponent<GameBoot>();
        EngineLoop.Run(seconds);

        GameData data = GameData.Instance;
        int sections = 0, levels = 0;
        foreach (RuntimeChapterDomain chapter in data.runtimeChapters)
        {
            sections += chapter.sections.Count;
            foreach (RuntimeSectionDomain section in chapter.sections) levels += section.lvs.Count;
        }
        RuntimeSolvedLevelData lv = data.solvedLevel;
        Console.WriteLine("coins: " + data.GetGoldValue());
        Console.WriteLine("loaded: " + data.runtimeChapters.Count + " chapters, " + sections + " sections, " + levels + " levels, " + data.WordBanks.Count + " word banks");
        Console.WriteLine("current level: chapter " + (lv.ChapterIndex + 1) + ", section " + (lv.SectionIndex + 1) + ", level " + (lv.LevelIndex + 1));
        Console.WriteLine("screen shown: " + Screens());
    }

    private static string Screens()
    {
        string shown = "";
        foreach (MonoBehaviour screen in new MonoBehaviour[] { StartUIManager.Instance, PlayUIManager.Instance, ChapterUIPanel.Instance, LevelUIManager.Instance, DailyReward.Instance })
        {
            if (screen.gameObject.activeInHierarchy) shown += (shown == "" ? "" : ", ") + screen.GetType().Name;
        }
        return shown == "" ? "none" : shown;
    }
}
