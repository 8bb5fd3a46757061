// Stand-in for the PathologicalGames PoolManager plugin: named SpawnPools that reuse inactive instances.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        private readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        private void Awake()
        {
            // With no name set, the pool takes its GameObject's name as it is; the plugin first
            // strips "Pool" and "(Clone)" from that name.
            if (string.IsNullOrEmpty(poolName))
                poolName = name;
            PoolManager.Pools[poolName] = this;
            foreach (PrefabPool pp in _perPrefabPoolOptions)
                CreatePrefabPool(pp);
        }

        private void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool p) && ReferenceEquals(p, this))
                PoolManager.Pools.Remove(poolName);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool.prefab == null || prefabPools.ContainsKey(prefabPool.prefab.name))
                return;
            prefabPool.spawnPool = this;
            prefabPools[prefabPool.prefab.name] = prefabPool;
            for (int i = prefabPool.instances.Count; i < prefabPool.preloadAmount; i++)
                prefabPool.NewInstance().gameObject.SetActive(false);
        }

        public Transform Spawn(string prefabName)
        {
            PrefabPool pp = GetPrefabPool(prefabName);
            return pp == null ? null : Spawn(prefabName, pp.prefab.localPosition, pp.prefab.localRotation);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            PrefabPool pp = GetPrefabPool(prefabName);
            if (pp == null)
                return null;
            pp.instances.RemoveAll(t => t == null);
            pp.spawned.RemoveAll(t => t == null);
            Transform inst = pp.instances.Find(t => !pp.spawned.Contains(t)) ?? pp.NewInstance();
            inst.SetParent(transform, false);
            inst.position = pos;
            inst.rotation = rot;
            pp.spawned.Add(inst);
            inst.gameObject.SetActive(true);
            inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        private PrefabPool GetPrefabPool(string prefabName)
        {
            if (prefabPools.TryGetValue(prefabName, out PrefabPool pp))
                return pp;
            // An unknown prefab name logs an error and gives null here; the plugin's prefab lookup
            // throws a KeyNotFoundException instead.
            Debug.LogError("SpawnPool " + poolName + ": no prefab pool named " + prefabName);
            return null;
        }

        public bool IsSpawned(Transform instance)
        {
            foreach (PrefabPool pp in prefabPools.Values)
                if (pp.spawned.Contains(instance))
                    return true;
            return false;
        }

        public void Despawn(Transform instance)
        {
            foreach (PrefabPool pp in prefabPools.Values)
            {
                if (!pp.spawned.Remove(instance))
                    continue;
                instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
                instance.SetParent(transform, false);
                instance.gameObject.SetActive(false);
                return;
            }
            Debug.LogWarning("SpawnPool " + poolName + ": " + (instance ? instance.name : "null") + " is not spawned here");
        }
    }

    [Serializable]
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        [NonSerialized] public SpawnPool spawnPool;
        internal readonly List<Transform> instances = new List<Transform>();
        internal readonly List<Transform> spawned = new List<Transform>();

        public PrefabPool() { }

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal Transform NewInstance()
        {
            Transform inst = UnityEngine.Object.Instantiate(prefab, spawnPool.transform, false);
            inst.name = prefab.name;
            instances.Add(inst);
            return inst;
        }
    }
}
