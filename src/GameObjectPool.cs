/*
 * Keeps GameObjects in lists keyed by string and reuses the inactive ones. CreateObject looks
 * under its key for an inactive entry, which must also match the Image sprite name when the prefab
 * has an Image. If none is found it instantiates and registers a new object, then positions,
 * rotates and activates it. Being inactive is the only mark of a free object. CollectObject frees
 * an object by deactivating it, either at once or through a delay coroutine, and never removes it
 * from its list. Clear and ClearAll destroy the listed objects and drop their keys. The dictionary
 * is created in Initialize, which the MonoSingleton base calls from Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game对象池
/// </summary>
public class GameObjectPool : MonoSingleton<GameObjectPool>
{
    private Dictionary<string, List<GameObject>> cache;

    protected override void Initialize()
    {
        cache = new Dictionary<string, List<GameObject>>();
    }

    GameObject FindUserableObject(string key, string spriteName = "")
    {
        if (spriteName == string.Empty)
        {
            // activeInHierarchy is also false for an object under an inactive parent, so such an
            // object is treated as free here.
            return cache.ContainsKey(key) ? cache[key].Find(a => !a.activeInHierarchy) : null;
        }
        else
        {
            // Every inactive object under this key is dereferenced through
            // GetComponent<Image>().sprite, so each one needs an Image with a sprite assigned.
            return cache.ContainsKey(key) ? cache[key].Find(a => !a.activeInHierarchy && a.GetComponent<Image>().sprite.name == spriteName) : null;
        }
    }

    /// <summary>
    /// 查找对象池中正在使用的对象
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public GameObject FindInUseObject(string key)
    {
        return cache.ContainsKey(key) ? cache[key].Find(a => a.activeInHierarchy) : null;
    }

    void Add(string key, GameObject instance)
    {
        if (!cache.ContainsKey(key))
        {
            cache.Add(key, new List<GameObject>());
        }
        cache[key].Add(instance);
    }

    static void UseObject(Vector3 position, Quaternion dir, GameObject instance)
    {
        instance.transform.position = position;
        instance.transform.rotation = dir;
        instance.SetActive(true);
    }

    /// <summary>
    /// 创建对象
    /// </summary>
    /// <param name="prefab">预制体对象</param>
    /// <param name="key">对象池中的key</param>
    /// <param name="position">位置</param>
    /// <param name="dir">方向</param>
    /// <returns></returns>
    public GameObject CreateObject(GameObject prefab, string key, Vector3 position, Quaternion dir, ref bool isExist)
    {
        GameObject go = null;
        if (prefab.GetComponent<Image>() != null)
        {
            go = FindUserableObject(key, prefab.GetComponent<Image>().sprite.name);
        }
        else
        {
            go = FindUserableObject(key, string.Empty);
        }
        if (go == null)
        {
            // isExist is only ever set to false, on the instantiate path. A reused object leaves
            // the caller's value unchanged, so the caller must set it to true before calling.
            isExist = false;
            go = GameObject.Instantiate(prefab);
            Add(key, go);
        }
        UseObject(position, dir, go);
        return go;
    }


    /// <summary>
    /// 回收对象
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delay"></param>
    public void CollectObject(GameObject go, float delay = 0)
    {
        if(delay != 0)
        {
            StartCoroutine(DelayCollect(go, delay));
        }
        else
        {
            go.SetActive(false);
        }
    }

    IEnumerator DelayCollect(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        go.SetActive(false);
    }

    /// <summary>
    /// 释放某个对象资源
    /// </summary>
    /// <param name="key"></param>
    public void Clear(string key)
    {
        if (!cache.ContainsKey(key))
        {
            return;
        }
        foreach (var go in cache[key])
        {
            GameObject.Destroy(go);
        }
        cache.Remove(key);
    }

    /// <summary>
    /// 释放对象池所有对象资源
    /// </summary>
    public void ClearAll()
    {
        // The keys are copied first because Clear removes entries from cache, and changing a
        // Dictionary while enumerating its Keys would throw.
        List<string> keys = new List<string>(cache.Keys);
        foreach (var key in keys)
        {
            Clear(key);
        }
    }
}
