/*
 * A developer overlay that may be placed on the start screen; the game never creates it, so
 * Instance stays null unless one is in the scene. It hides while the player leaves the start
 * screen and shows again on coming home.
 */
using UnityEngine;

public class TestUI : MonoBehaviour
{
    private static TestUI _instance;

    public static TestUI Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void hideHome()
    {
        gameObject.SetActive(false);
    }

    public void showHome()
    {
        gameObject.SetActive(true);
    }
}
