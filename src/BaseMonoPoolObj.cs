/*
 * SetReleaseFun stores a callback that Release later uses; until one is set, Release destroys the
 * GameObject.
 */
using UnityEngine;
using System;

/// <summary>
/// Mono池对象
/// </summary>
public class BaseMonoPoolObj<T> : MonoBehaviour, IPoolObj<T> where T : BaseMonoPoolObj<T>
{
    private Action<T> releaseFun;
    public void Release()
    {
        if (null != releaseFun)
        {
            // The self-referencing T constraint makes this cast yield the concrete derived object
            // for the callback.
            releaseFun.Invoke(this as T);
        }
        else 
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public void SetReleaseFun(Action<T> callFun)
    {
        this.releaseFun = callFun;
    }
}
