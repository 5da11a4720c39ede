/*
 * Asset recording the currently unlocked chapter, section and level, each as an index plus a name.
 */
using UnityEngine;

[System.Serializable]
public class SolvedLevel : ScriptableObject
{
    public int ChapterIndex;//当前解锁的章节

    public string ChpaterName;
    public int SectionIndex;//当前解锁的小节
    public string SectionName;
    public int LevelIndex; //当前解锁的关卡
    public string LevelName;
}
