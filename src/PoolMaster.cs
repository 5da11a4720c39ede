/*
 * Spawns and recycles effect objects through the common PoolManager group, keyed by PoolType
 * names. GetInstance creates a hidden, persistent host whose Awake preloads the blast and fire
 * pools. Other effects get a pool on first spawn, loaded from Resources under Effects/, and
 * m_PoolList maps each key to the prefab spawned from. Despawning disables any FollowTarget and
 * kills the item's DOTween tweens before returning it.
 */
using Ihaius;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PoolMaster : MonoBehaviour
{
    public Dictionary<string, Transform> m_PoolList = new Dictionary<string, Transform>();

    private static PoolMaster instance = null;
    public static PoolMaster GetInstance()
    {
        if (instance == null)
        {
            GameObject instanceGo = new GameObject("PoolMater");
            // HideAndDontSave keeps the host out of the hierarchy and out of saved scenes.
            instanceGo.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(instanceGo);
            instance = instanceGo.AddComponent<PoolMaster>();
        }
        return instance;
    }

    void Awake()
    {
        PreLoadPool(PoolType.PSBlast, 3);
        PreLoadPool(PoolType.PSFire, 3);
    }

    private void PreLoadPool(PoolType m_type, int count)
    {
        if (m_type == PoolType.None)
            return;
        string poolKey = m_type.ToString();
        // Keys already registered are skipped, so no pool is created twice.
        if (m_PoolList.ContainsKey(poolKey) == true)
            return;
        Transform m_pool = Resources.Load<Transform>("Effects/" + poolKey);
        CreatePool(m_pool, count);
        m_PoolList.Add(poolKey, m_pool);
    }

    private void CreatePool(Transform newPrefab, int preloadCount = 1)
    {
        PrefabPool constructorPool = new PrefabPool();
        constructorPool.prefab = newPrefab;
        constructorPool.preloadAmount = preloadCount;
        constructorPool.preloadTime = true;
        constructorPool.preloadFrames = 1;
        constructorPool.preloadDelay = 0.0f;
        constructorPool.limitInstances = false;
        constructorPool.dontDestroyOnLoad = true;
        constructorPool.limitFIFO = true;
        constructorPool.cullDespawned = false;
        constructorPool.logMessages = false;

        PoolManager.groups.common.CreatePool(constructorPool);
    }

    public Transform SpawnItem(PoolType m_type, Vector3 pos, Quaternion rotate)
    {
        if (m_type == PoolType.None)
            return null;
        Transform m_item = null;
        string poolKey = m_type.ToString();
        // When GameData.isGoldDouble is set, fire effects use a separate prefab, e.g. PSFire
        // becomes PSFire_1. That prefab gets its pool, preloaded with one instance, on first
        // spawn.
        if (m_type == PoolType.PSFire)
        {
            if (GameData.isGoldDouble)
            {
                poolKey += "_1";
            }
        }
        if (m_PoolList.ContainsKey(poolKey))
        {
            m_item = PoolManager.groups.common.Spawn(m_PoolList[poolKey]);
        }
        else
        {
            Transform m_pool = Resources.Load<Transform>("Effects/" + poolKey);
            // A missing prefab adds no entry, so the call returns null and the load is tried again
            // on the next call.
            if (m_pool != null)
            {
                CreatePool(m_pool);
                m_PoolList.Add(poolKey, m_pool);
            }
            if (m_PoolList.ContainsKey(poolKey) == true)
            {
                m_item = PoolManager.groups.common.Spawn(m_PoolList[poolKey]);
            }
            else
            {
                m_item = null;
            }
        }
        if (m_item == null)
            return null;
        m_item.position = pos;
        m_item.rotation = rotate;
        return m_item;
    }

    public void DespawnItem(Transform m_item)
    {
        // Null and inactive items are ignored, so a second despawn of the same item has no effect.
        if (m_item == null || !m_item.gameObject.activeInHierarchy)
            return;
        if (m_item.GetComponent<FollowTarget>() != null)
        {
            m_item.GetComponent<FollowTarget>().enabled = false;
        }
        m_item.DOKill();
        PoolManager.groups.common.Despawn(m_item);
    }

    public void PoolClear()
    {
        PoolManager.groups.common.DespawnAll();
    }

    /// <summary>
    /// Adds FollowTarget on first use and re-enables it on reused items, because DespawnItem
    /// disables it. The offset is taken from the item's current position, so place the item before
    /// calling this.
    /// </summary>
    public void SetFollowTarget(Transform m_item, Transform target)
    {
        if (m_item.GetComponent<FollowTarget>() == null)
        {
            m_item.gameObject.AddComponent<FollowTarget>().SetTarget(target);
        }
        else
        {
            m_item.GetComponent<FollowTarget>().enabled = true;
            m_item.GetComponent<FollowTarget>().SetTarget(target);
        }
    }
}
