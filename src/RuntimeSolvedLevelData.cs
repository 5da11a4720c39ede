using System;

/// <summary>
/// The level being played or last unlocked: zero-based indices and the names shown for them.
/// </summary>
[Serializable]
public class RuntimeSolvedLevelData
{
    public int ChapterIndex;
    public string ChpaterName;
    public int SectionIndex;
    public string SectionName;
    public int LevelIndex;
    public string LevelName;

    // Orders levels by one number: 2, 3, 5 gives 20305.
    public static int GetValue(int chapterIndex, int sectionIndex, int levelIndex)
    {
        return chapterIndex * 10000 + sectionIndex * 100 + levelIndex;
    }
}
