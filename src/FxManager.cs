/*
 * Spawns and tracks effect instances by loader id. SpawnFx takes an instance from the loader pool
 * or loads the bundle under FX/ when the pool returns none. It calls OnSpawn and records the
 * effect in fxMap. RemoveFx pushes an effect back to the pool or releases its loader, and drops it
 * from the map. Push and Clear act on every tracked effect at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Horizon;
using Horizon.Manager;


public class FxManager : Singleton<FxManager> {

    private Map<int, FxBase> fxMap = new Map<int, FxBase>();

    public FxBase SpawnFx(string name, params object[] param)
    {
        int loaderId = 0;
        FxBase fxBase = null;
        // Pop fills loaderId when it returns a pooled transform.
        Transform fxTransform = Singleton<LoaderPoolManager>.Get().Pop(name, ref loaderId);

        if (fxTransform != null)
        {
            fxBase = fxTransform.GetComponent<FxBase>();
            // The caller's param array is passed as one element, so OnSpawn receives the id and
            // that array.
            fxBase.OnSpawn(loaderId, param);
            fxMap.Add(loaderId, fxBase);
        }
        else
        {
            LoadData loadData = Singleton<BundleLoadManager>.Get().Load("FX/" + name, true);
            fxBase = ((GameObject)loadData.assets).GetComponent<FxBase>();
            fxBase.OnSpawn(loadData.loaderId, param);
            fxMap.Add(loadData.loaderId, fxBase);
        }

        return fxBase;
    }

    public void RemoveFx(FxBase fxBase, bool isDespawnToPool, EntityType entityType)
    {
        // An untracked effect triggers an assert, but it is still pushed to the pool before
        // returning.
        if (!fxMap.ContainsKey(fxBase.loaderId))
        {
            Debug.Assert(false, "check the tree");
            Singleton<LoaderPoolManager>.Get().Push(fxBase.name, fxBase.transform, fxBase.loaderId, entityType);
            return;
        }

        if (isDespawnToPool)
        {
            Singleton<LoaderPoolManager>.Get().Push(fxMap[fxBase.loaderId].name, fxMap[fxBase.loaderId].transform, fxBase.loaderId, entityType);
        }
        else
        {
            Singleton<BundleLoadManager>.Get().ReleaseLoader(fxBase.loaderId);
        }
        fxMap.Remove(fxBase.loaderId);
    }

    /// <summary>
    /// Returns every tracked effect to the pool and leaves the entries in fxMap.
    /// </summary>
    public void Push()
    {
        foreach (KeyValuePair<int, FxBase> e in fxMap)
        {
            Singleton<LoaderPoolManager>.Get().Push(e.Value.name, e.Value.transform, e.Key, EntityType.Fx);
        }
    }

    /// <summary>
    /// Releases the loader of every tracked effect, then empties the map.
    /// </summary>
    public void Clear()
    {
        foreach(KeyValuePair<int, FxBase> e in fxMap)
        {
            Singleton<BundleLoadManager>.Get().ReleaseLoader(e.Key);
        }
        fxMap.Clear();
    }
}
