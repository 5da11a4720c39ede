using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of pre under root. A released object is hidden and handed out again; once ban
/// is set (its owner is going away) a released object is destroyed instead.
/// </summary>
public class MonoObjPool<T> where T : MonoBehaviour, IPoolObj<T>, new()
{
    public T pre;
    public Transform root;
    public bool ban;

    private List<T> _free = new List<T>();
    private List<T> _used = new List<T>();

    public T GetFromPool()
    {
        T obj = null;
        while (obj == null && _free.Count > 0)
        {
            obj = _free[_free.Count - 1];
            _free.RemoveAt(_free.Count - 1);
        }
        if (obj == null)
        {
            obj = Object.Instantiate(pre, root);
            obj.SetReleaseFun(BackToPool);
        }
        obj.gameObject.SetActive(true);
        _used.Add(obj);
        return obj;
    }

    public void ReleaseAll()
    {
        List<T> used = new List<T>(_used);
        for (int i = 0; i < used.Count; i++)
        {
            if (used[i] != null)
            {
                used[i].Release();
            }
        }
        _used.Clear();
        if (ban)
        {
            for (int i = 0; i < _free.Count; i++)
            {
                if (_free[i] != null)
                {
                    Object.Destroy(_free[i].gameObject);
                }
            }
            _free.Clear();
        }
    }

    private void BackToPool(T obj)
    {
        _used.Remove(obj);
        if (ban)
        {
            Object.Destroy(obj.gameObject);
            return;
        }
        obj.gameObject.SetActive(false);
        if (!_free.Contains(obj))
        {
            _free.Add(obj);
        }
    }
}
