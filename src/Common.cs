/// <summary>
/// Two separate enums, each with only a Setting and a Return value.
/// </summary>
public enum CommonUIStatus
{
    Setting,
    Return,
}

public enum CommonMode
{
    Setting,
    Return
}
