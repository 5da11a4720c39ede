/// <summary>
/// A grid cell: a plain letter, a letter of the star word, or a cell that shows a star-word hint.
/// </summary>
public enum SquareType
{
    Word,
    Word_Star,
    Word_Star_Hint
}
