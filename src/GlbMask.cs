/*
 * Publishes the object from the most recent Awake through a static getter, keeps it across scene
 * loads, and hides it in Start.
 */
using UnityEngine;

public class GlbMask : MonoBehaviour
{
    static GameObject _obj;

    public static GameObject obj {
        get { return _obj; }
    }

    void Awake() {
        _obj = gameObject;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        _obj.SetActive(false);
    }

}
