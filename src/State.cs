/// <summary>
/// A level's saved state (pref {c}{s}{l}State holds the name).
/// </summary>
public enum State
{
    notSolved,
    solved
}
