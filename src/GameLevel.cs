using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level: the wheel letters (Word), the answers joined by '|' (ValidWords) and the butterfly
/// or star option; a star level names its star word and the hint cells as CellLocation JSON.
/// </summary>
[System.Serializable]
public class GameLevel : ScriptableObject
{
    public string Word;
    public string ValidWords;
    public bool IsButterfly;
    public bool IsStar;
    public string starWord;
    public string starHintLocation;
    public int chapterIndex;
    public int sectionIndex;
    public int levelIndex;

    public List<string> answers()
    {
        if (string.IsNullOrEmpty(ValidWords))
        {
            return new List<string>();
        }
        return new List<string>(ValidWords.Split('|'));
    }

    public int starWordIndex()
    {
        return answers().IndexOf(starWord);
    }

    // One-based label for logs, e.g. "Chapter001-Section002-Level003".
    public string NonProgramIndexStr()
    {
        return string.Format("Chapter{0}-Section{1}-Level{2}", (chapterIndex + 1).ToString("000"),
            (sectionIndex + 1).ToString("000"), (levelIndex + 1).ToString("000"));
    }
}
