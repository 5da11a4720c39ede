/// <summary>
/// How the level on the board was entered.
/// </summary>
public enum StartingMode
{
    Current
}
