/*
 * Looks up runtime levels by chapter, section and level index and builds the PlayerPrefs keys that
 * each level's progress is saved under. ClearFinishedWords deletes a level's solved-word, hint and
 * star keys, and HasFinishAllWords compares the number of saved solved entries with the level's
 * '|'-separated valid words. Both do nothing, or return false, when the indices name no loaded
 * level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelDataDao
{
    /// <summary>
    /// Each index is checked against its list's count only, and null is returned when any is at or
    /// past it.
    /// </summary>
    public static GameLevel GetGameLevel(int chapterIndex, int sectionIndex, int levelIndex)
    {
        GameLevel level = null;
        if (chapterIndex < GameData.Instance.runtimeChapters.Count)
        {
            RuntimeChapterDomain runtimeChapter = GameData.Instance.runtimeChapters[chapterIndex];

            if (sectionIndex < runtimeChapter.sections.Count)
            {
                RuntimeSectionDomain runtimeSection = runtimeChapter.sections[sectionIndex];

                if(levelIndex < runtimeSection.lvs.Count)
                {
                    level = runtimeSection.lvs[levelIndex];
                }
            }
        }
        return level;

    }

    public static void ClearFinishedWords(int chapterIndex, int sectionIndex, int levelIndex)
    {
        GameLevel level = GetGameLevel(chapterIndex, sectionIndex, levelIndex);
        if (level == null)
        {
            return;
        }

        // The state and extra keys of the level are left in place.
        PlayerPrefs.DeleteKey(LevelDataDao.KeySolvedWord(chapterIndex, sectionIndex, levelIndex));
        PlayerPrefs.DeleteKey(LevelDataDao.KeyHint(chapterIndex, sectionIndex, levelIndex));
        PlayerPrefs.DeleteKey(LevelDataDao.KeyIsStarComplete(chapterIndex, sectionIndex, levelIndex));
    }

    public static string KeySolvedWord(int chapterIndex, int sectionIndex, int levelIndex)
    {
        return Key(chapterIndex, sectionIndex, levelIndex, "W");
    }
    public static string KeyState(int chapterIndex, int sectionIndex, int levelIndex)
    {
        return Key(chapterIndex, sectionIndex, levelIndex, "State");
    }
    public static string KeyHint(int chapterIndex, int sectionIndex, int levelIndex)
    {
        return Key(chapterIndex, sectionIndex, levelIndex, "Hint");
    }
    public static string KeyExtra(int chapterIndex, int sectionIndex, int levelIndex)
    {
        return Key(chapterIndex, sectionIndex, levelIndex, "Extra");
    }

    public static string KeyIsStarComplete(int chapterIndex, int sectionIndex, int levelIndex)
    {
        return Key(chapterIndex, sectionIndex, levelIndex, "IsStarComplete");
    }

    // Indices below 10 keep the joined form that saved progress is under ("000W"); a larger one
    // is set apart by '_', so chapter 1 section 11 and chapter 11 section 1 get their own keys.
    private static string Key(int chapterIndex, int sectionIndex, int levelIndex, string name)
    {
        // e.g. (1, 11, 2, "Hint") gives "1_11_2_Hint", while (1, 2, 3, "Hint") gives "123Hint".
        string format = chapterIndex < 10 && sectionIndex < 10 && levelIndex < 10 ? "{0}{1}{2}{3}" : "{0}_{1}_{2}_{3}";
        return string.Format(format, chapterIndex, sectionIndex, levelIndex, name);
    }

    /// <summary>
    /// Parses a '_'-joined list of ints, skipping empty pieces, so "3__7_" gives [3, 7]; a
    /// non-numeric piece makes Convert.ToInt32 throw FormatException.
    /// </summary>
    private static List<int> fillRawWordToContainer(string raw)
    {
        List<int> containerCache = new List<int>();

        string[] WordGrids = raw.Split('_');
        foreach (string g in WordGrids)
        {
            if (!string.IsNullOrEmpty(g))
            {
                containerCache.Add(Convert.ToInt32(g));
            }
        }

        return containerCache;
    }

    public static bool HasFinishAllWords(int chapterIndex, int sectionIndex, int levelIndex)
    {
        GameLevel level = GetGameLevel(chapterIndex, sectionIndex, levelIndex);
        if (level == null)
        {
            return false;
        }

        // A missing key reads as empty, which splits into one empty piece and so counts as zero
        // solved words.
        string solvedWords = PlayerPrefs.GetString(LevelDataDao.KeySolvedWord(chapterIndex, sectionIndex, levelIndex), string.Empty);

        string[] WordGrids = solvedWords.Split('_');
        List<string> solvedGrids = new List<string>();

        for (int i = 0; i < WordGrids.Length; i++)
        {
            if (!string.IsNullOrEmpty(WordGrids[i]))
            {
                solvedGrids.Add(WordGrids[i]);
            }
        }
        // Only counts are compared, not which words; e.g. "2_5_9" against "CAT|ACT|TAC" gives 3 ==
        // 3, so true.
        return solvedGrids.Count == level.ValidWords.Split('|').Length;
    }
}
