/// <summary>
/// What the last joined word was: CreateGameLevel sets it and WordsManager gives each its feedback.
/// </summary>
public enum SelectedResult
{
    Error,
    Correct,
    Extra,
    Repeat
}
