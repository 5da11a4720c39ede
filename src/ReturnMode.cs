/// <summary>
/// Where the return button leads back from: a level (its play screen or the level list) or the
/// chapter list.
/// </summary>
public enum ReturnMode
{
    ChapterMode,
    LevelMode
}
