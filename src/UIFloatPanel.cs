/*
 * Tracks the most recently enabled floating panel as a static instance, so IsShow can report
 * whether one is active.
 */
using UnityEngine;

public class UIFloatPanel : MonoBehaviour {
    private static UIFloatPanel _instance;
    public static UIFloatPanel Instance
    {
        get { return _instance; }
    }

    public static bool IsShow()
    {
        return (Instance != null && Instance.gameObject.activeInHierarchy);
    }

    void OnEnable()
    {
        _instance = this;
    }

    void OnDisable()
    {
        // Only the registered panel clears the instance.
        if (_instance == this)
        {
            _instance = null;
        }
    }

}
