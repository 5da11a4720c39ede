/*
 * Gives each subclass T one shared instance. Instance returns the cached instance if there is one,
 * else finds one in the scene, else creates a GameObject named after T and adds T to it. Awake
 * fills the slot only when it is empty, yet calls Initialize in every case.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).ToString());
                    _instance = go.AddComponent<T>();
                }
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
        Initialize();
    }
    protected abstract void Initialize();

}
