/*
 * Builds Resources-folder paths from chapter, section and level numbers or from folder and file
 * names, and loads the assets found there. The numeric overloads turn zero-based indices into
 * one-based, three-digit padded folder names and then use the same path format as the string
 * overloads, so both kinds of call reach the same assets. The typed loaders all go through
 * LoadObject and cast with as. The class holds no state, so every method can be called in any
 * order.
 */
using System;
using UnityEngine;

public class ResourceManager
{
    public static GameLevel LoadGameLevel(string chapterName, string sectionName, string levelName)
    {
        string path = string.Format("{0}/{1}/{2}/{3}", "Map", chapterName, sectionName, levelName);

        // The as cast yields null both when nothing exists at the path and when the asset there is
        // not a GameLevel, so callers must check for null.
        return Resources.Load(path) as GameLevel;
    }

    public static GameLevel LoadGameLevel(int chapter,int section,int level)
    {
        // Indices are zero-based, for example chapter 0 becomes "Chapter001" and chapter 11
        // becomes "Chapter012"; the "000" format pads but never truncates, so index 999 gives
        // "Chapter1000".
        string chapterName = string.Format("{0}{1}", "Chapter", (chapter + 1).ToString("000"));
        string sectionName = string.Format("{0}{1}", "Section", (section + 1).ToString("000"));
        string levelName = string.Format("{0}{1}", "Level", (level + 1).ToString("000"));

        return LoadGameLevel(chapterName, sectionName, levelName);
    }

    public static GameLevel LoadAndSaveGameLevel(string chapterName, string sectionName, string levelName)
    {
        string path = string.Format("{0}/{1}/{2}/{3}", "Map", chapterName, sectionName, levelName);

        return Resources.Load(path) as GameLevel;
        
    }

    public static GameLevel[] LoadGameLevels(int chapter)
    {
        string chapterName = string.Format("{0}{1}", "Chapter", (chapter+1).ToString("000"));
        string path = string.Format("{0}/{1}", "Map", chapterName);

        // Loads every GameLevel found under the chapter's folder, so all of its sections are
        // covered in one call.
        return Resources.LoadAll<GameLevel>(path);
    }

    public static GameLevel[] LoadGameLevels(int chapter,int section)
    {
        string chapterName = string.Format("{0}{1}", "Chapter", (chapter + 1).ToString("000"));
        string sectionName = string.Format("{0}{1}", "Section", (section + 1).ToString("000"));
        string path = string.Format("{0}/{1}/{2}", "Map", chapterName, sectionName);

        return Resources.LoadAll<GameLevel>(path);
    }

    public static UnityEngine.Object[] LoadAll(string path)
    {
        return Resources.LoadAll(path);
    }

    public static GameObject CreateLetter(string prefabName)
    {
        // The name is appended straight after "Word", for example "A" gives "Words/WordA".
        string path = string.Format("{0}/{1}", "Words", "Word" + prefabName);

        return Resources.Load<GameObject>(path);
    }

    public static GameObject CreateLetter(string floder,string wordPrefixName,string prefabName)
    {
        string path = string.Format("{0}/{1}", floder, wordPrefixName + prefabName);

        return Resources.Load<GameObject>(path);
    }

    public static UnityEngine.Object LoadObject(string floderName,string fileName)
    {
        string path = string.Format("{0}/{1}", floderName, fileName);

        return Resources.Load(path);
    }

    public static T LoadMono<T>(string floderName,string fileName) where T: MonoBehaviour
    {
        string path = string.Format("{0}/{1}", floderName, fileName);

        return Resources.Load<T>(path);
    }

    public static SolvedLevel LoadSolvedLevel(string floderName,string fileName)
    {
        // Like the loaders below, it yields null when the asset is missing or has another type.
        return LoadObject(floderName, fileName) as SolvedLevel;
    }

    public static Coin LoadCoin(string floderName,string fileName)
    {
        return LoadObject(floderName, fileName) as Coin;
    }

    public static Themes LoadThemes(string floderName,string fileName)
    {
        return LoadObject(floderName, fileName) as Themes;
    }
}
