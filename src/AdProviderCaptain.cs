using UnityEngine;

/// <summary>
/// Hands out the one ad provider of the game: the native SDK on Android, the fake ad views
/// elsewhere.
/// </summary>
public class AdProviderCaptain
{
    private static AdProvider _instance;

    public static AdProvider getInstance()
    {
        if (_instance == null)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _instance = new AndroidAdProvider();
            }
            else
            {
                _instance = new EditorAdProvider();
            }
        }
        return _instance;
    }
}
