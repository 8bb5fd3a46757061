/*
 * Recycles instances by name. Push hides an instance, moves it under a holder for its EntityType
 * and stores it with its loader id. Pop takes the last one pushed under that name, returns its
 * loader id through ref and shows it again. Clear releases every pooled loader through
 * BundleLoadManager, empties the pools and keeps the holders.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Horizon.Manager
{
    /// <summary>
    /// Keeps pushed instances inactive by name under one parent per EntityType, with their loader
    /// ids, until Pop hands them out again.
    /// </summary>
    public class LoaderPoolManager : Singleton<LoaderPoolManager>
    {
        private Dictionary<string, List<KeyValuePair<Transform, int>>> pools = new Dictionary<string, List<KeyValuePair<Transform, int>>>();
        private Dictionary<EntityType, GameObject> parents = new Dictionary<EntityType, GameObject>();

        public Transform Pop(string name, ref int loaderId)
        {
            List<KeyValuePair<Transform, int>> pool;
            // Returns null when nothing is pooled under the name, and loaderId is left as the
            // caller passed it.
            if (!pools.TryGetValue(name, out pool) || pool.Count == 0)
            {
                return null;
            }
            // Taking from the end makes each name's pool last in, first out.
            KeyValuePair<Transform, int> e = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            loaderId = e.Value;
            e.Key.gameObject.SetActive(true);
            return e.Key;
        }

        public void Push(string name, Transform transform, int loaderId, EntityType entityType)
        {
            transform.gameObject.SetActive(false);
            Util.SetParent(transform, GetPoolTypeParent(entityType).transform);
            if (!pools.ContainsKey(name))
            {
                pools.Add(name, new List<KeyValuePair<Transform, int>>());
            }
            pools[name].Add(new KeyValuePair<Transform, int>(transform, loaderId));
        }

        public GameObject GetPoolTypeParent(EntityType entityType)
        {
            GameObject parent;
            // Also rebuilds the holder when it has been destroyed, since a destroyed Unity object
            // compares equal to null.
            if (!parents.TryGetValue(entityType, out parent) || parent == null)
            {
                parent = new GameObject("Pool_" + entityType);
                // Holders survive scene loads, so pooled instances do too.
                Object.DontDestroyOnLoad(parent);
                parents[entityType] = parent;
            }
            return parent;
        }

        public void Clear()
        {
            foreach (List<KeyValuePair<Transform, int>> pool in pools.Values)
            {
                foreach (KeyValuePair<Transform, int> e in pool)
                {
                    // Release destroys only instances that BundleLoadManager created itself.
                    BundleLoadManager.Get().ReleaseLoader(e.Value);
                }
            }
            pools.Clear();
        }
    }
}
