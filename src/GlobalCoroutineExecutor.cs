using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines on one object that survives scene loads, for callers that may be hidden or
/// destroyed before the routine ends.
/// </summary>
public class GlobalCoroutineExecutor : MonoBehaviour
{
    private static GlobalCoroutineExecutor _instance;

    private static GlobalCoroutineExecutor Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("GlobalCoroutineExecutor");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<GlobalCoroutineExecutor>();
            }
            return _instance;
        }
    }

    // Runs routine to its end, waits delay seconds more, then calls onDone.
    public static void Execute(IEnumerator routine, float delay, Action onDone)
    {
        Instance.StartCoroutine(Run(routine, delay, onDone));
    }

    private static IEnumerator Run(IEnumerator routine, float delay, Action onDone)
    {
        yield return routine;
        yield return new WaitForSeconds(delay);
        onDone();
    }
}
