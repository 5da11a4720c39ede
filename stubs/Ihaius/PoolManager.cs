// Stand-in for the Ihaius pool manager: prefab pools that hand out and take back instances.
using System.Collections.Generic;
using UnityEngine;

namespace Ihaius
{
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount;
        public bool preloadTime;
        public int preloadFrames;
        public float preloadDelay;
        public bool limitInstances;
        public bool dontDestroyOnLoad;
        public bool limitFIFO;
        public bool cullDespawned;
        public bool logMessages;

        internal readonly List<Transform> instances = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        internal Transform NewInstance()
        {
            Transform t = Object.Instantiate(prefab.gameObject).transform;
            if (dontDestroyOnLoad) Object.DontDestroyOnLoad(t.gameObject);
            instances.Add(t);
            return t;
        }
    }

    public class PoolGroup
    {
        readonly List<PrefabPool> pools = new List<PrefabPool>();

        // Preloads preloadAmount inactive instances at once (none for a null prefab).
        public PrefabPool CreatePool(PrefabPool prefabPool)
        {
            pools.Add(prefabPool);
            for (int i = 0; prefabPool.prefab != null && i < prefabPool.preloadAmount; i++)
                Despawn(prefabPool, prefabPool.NewInstance());
            return prefabPool;
        }

        // A despawned instance again if one is left, else a new copy of the prefab; active either way.
        public Transform Spawn(Transform prefab)
        {
            PrefabPool pool = pools.Find(p => p.prefab == prefab && p.prefab != null);
            if (pool == null) pool = CreatePool(new PrefabPool { prefab = prefab });
            pool.instances.RemoveAll(t => t == null);
            pool.despawned.RemoveAll(t => t == null);
            Transform item;
            if (pool.despawned.Count > 0)
            {
                item = pool.despawned[0];
                pool.despawned.RemoveAt(0);
            }
            else item = pool.NewInstance();
            item.gameObject.SetActive(true);
            return item;
        }

        public void Despawn(Transform instance)
        {
            PrefabPool pool = pools.Find(p => p.instances.Contains(instance));
            if (pool == null)
            {
                Debug.LogError("PoolGroup: " + instance.name + " was not spawned from a pool");
                return;
            }
            Despawn(pool, instance);
        }

        public void DespawnAll()
        {
            foreach (PrefabPool pool in pools)
                foreach (Transform t in pool.instances.ToArray())
                    if (t != null && !pool.despawned.Contains(t)) Despawn(pool, t);
        }

        static void Despawn(PrefabPool pool, Transform instance)
        {
            instance.gameObject.SetActive(false);
            if (!pool.despawned.Contains(instance)) pool.despawned.Add(instance);
        }
    }

    public class PoolGroups
    {
        public readonly PoolGroup common = new PoolGroup();
    }

    public static class PoolManager
    {
        public static readonly PoolGroups groups = new PoolGroups();
    }
}
