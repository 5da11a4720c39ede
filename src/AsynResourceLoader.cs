using System;
using UnityEngine;

/// <summary>
/// Loads an asset from Resources and hands it to a callback; the callback runs at once, so a
/// preload coroutine waiting on it goes on in the same frame.
/// </summary>
public class AsynResourceLoader
{
    private static AsynResourceLoader _instance;

    public static AsynResourceLoader Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AsynResourceLoader();
            }
            return _instance;
        }
    }

    public void Load<T>(string path, Action<T> onLoaded) where T : UnityEngine.Object
    {
        onLoaded(Resources.Load<T>(path));
    }
}
