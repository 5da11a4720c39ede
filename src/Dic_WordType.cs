/// <summary>
/// A dictionary word as shown: still locked, newly solved, or solved and seen.
/// </summary>
public enum Dic_WordType
{
    Lock,
    New,
    Solved
}
