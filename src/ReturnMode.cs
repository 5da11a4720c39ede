/// <summary>
/// Where the return button leads back from.
/// </summary>
public enum ReturnMode
{
    GameMode,
    ChapterMode,
    LevelMode
}
