/*
 * A developer overlay on the start screen; nothing creates it, so Instance is null unless one is
 * in the scene.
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

    public void hideHome()
    {
        gameObject.SetActive(false);
    }

    public void showHome()
    {
        gameObject.SetActive(true);
    }
}
