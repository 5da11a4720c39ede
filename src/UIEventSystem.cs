/// <summary>
/// Global input lock: screens turn it off while they animate or wait for an ad, and handle Escape
/// and drags only while it is on.
/// </summary>
public static class UIEventSystem
{
    private static bool _enableInput = true;

    public static bool EnableInput
    {
        get
        {
            return _enableInput;
        }
        set
        {
            _enableInput = value;
        }
    }
}
