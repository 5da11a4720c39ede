using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelDataDao
{
    public static GameLevel GetGameLevel(int chapterIndex, int sectionIndex, int levelIndex)
    {
        GameLevel tmp = null;
        if (chapterIndex < GameData.Instance.runtimeChapters.Count)
        {
            RuntimeChapterDomain runtimeChapter = GameData.Instance.runtimeChapters[chapterIndex];

            if (sectionIndex < runtimeChapter.sections.Count)
            {
                RuntimeSectionDomain runtimeSection = runtimeChapter.sections[sectionIndex];

                if(levelIndex < runtimeSection.lvs.Count)
                {
                    tmp = runtimeSection.lvs[levelIndex];
                }
            }
        }
        return tmp;

    }

    public static void ClearFinishedWords(int chapterIndex, int sectionIndex, int levelIndex)
    {
        GameLevel tmp = GetGameLevel(chapterIndex, sectionIndex, levelIndex);
        if (tmp == null)
        {
            return;
        }

        PlayerPrefs.DeleteKey(LevelDataDao.KeySolvedWord(chapterIndex, sectionIndex, levelIndex));
        PlayerPrefs.DeleteKey(LevelDataDao.KeyHint(chapterIndex, sectionIndex, levelIndex));
        PlayerPrefs.DeleteKey(LevelDataDao.KeyIsStarComplete(chapterIndex, sectionIndex, levelIndex));
    }

    public static string KeySolvedWord(int chapterIndex, int sectionIndex, int levelIndex)
    {
        return string.Format("{0}{1}{2}{3}", chapterIndex, sectionIndex, levelIndex, "W");
    }
    public static string KeyState(int chapterIndex, int sectionIndex, int levelIndex)
    {
        return string.Format("{0}{1}{2}{3}", chapterIndex, sectionIndex, levelIndex, "State");
    }
    public static string KeyHint(int chapterIndex, int sectionIndex, int levelIndex)
    {
        return string.Format("{0}{1}{2}{3}", chapterIndex, sectionIndex, levelIndex, "Hint");
    }
    public static string KeyExtra(int chapterIndex, int sectionIndex, int levelIndex)
    {
        return string.Format("{0}{1}{2}{3}", chapterIndex, sectionIndex, levelIndex, "Extra");
    }

    public static string KeyIsStarComplete(int chapterIndex, int sectionIndex, int levelIndex)
    {
        return string.Format("{0}{1}{2}{3}", chapterIndex, sectionIndex, levelIndex, "IsStarComplete");
    }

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
        GameLevel tmp = GetGameLevel(chapterIndex, sectionIndex, levelIndex);
        if (tmp == null)
        {
            return false;
        }

        string solvedWords = PlayerPrefs.GetString(LevelDataDao.KeySolvedWord(chapterIndex, sectionIndex, levelIndex), string.Empty);

        string[] WordGrids = solvedWords.Split('_');
        List<string> dedupGridList = new List<string>();

        for (int i = 0; i < WordGrids.Length; i++)
        {
            if (!string.IsNullOrEmpty(WordGrids[i]))
            {
                dedupGridList.Add(WordGrids[i]);
            }
        }
        return dedupGridList.Count == tmp.ValidWords.Split('|').Length;
    }
}
