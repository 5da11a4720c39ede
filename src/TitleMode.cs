/// <summary>
/// What the top title shows: nothing, the chapter, the section or the level.
/// </summary>
public enum TitleMode
{
    None,
    Chapter,
    Section,
    Level
}
