/// <summary>
/// What the last joined word was. CreateGameLevel marks an answer Correct and WordsManager reacts
/// to it as Win: both name the same value.
/// </summary>
public enum SelectedResult
{
    Error,
    Correct,
    Win = Correct,
    Extra,
    Repeat
}
