/*
 * Caches loaded assets by path so repeated loads reuse one object. GetAssetDataByPath finds or
 * creates the AssetData for a path and counts the request. The public loaders then ask that entry
 * for its object synchronously, through a coroutine after a frame, or through Resources.LoadAsync
 * with progress, and the Instantiate variants clone the result. Coroutines run on a shared
 * singleton host, so callbacks may arrive in later frames, or at once when the asset is already
 * loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 建议之后所有游戏中资源的加载走该类
/// 该类的作用：以绝对路径为key，Object为value，保证资源唯一性，保证同一资源使用到的Object是同一个
/// 当然，如果内存吃紧，需要释放资源的话，就不适用于该类了
/// </summary>
public class ResourceManager : NewSingleton<ResourceManager>
{
    public class AssetData
    {
        public string Path
        {
            get;
            set;
        }

        public UnityEngine.Object Obj
        {
            get;
            private set;
        }

        private bool IsOk
        {
            get
            {
                // Obj is a UnityEngine.Object, so Unity's overloaded comparison also treats a
                // destroyed or unloaded asset as missing, and the next request loads it again.
                return Obj != null;
            }
        }


        /// <summary>
        /// 引用计数，当计数为0，并且内存紧张时，比如断开连接的时候，可尝试释放，不再持有Obj
        /// </summary>
        public int RefCount
        {
            get;
            set;
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        private void ResourceLoad()
        {
            try
            {
                if (!IsOk)
                {
                    // Resources.Load returns null for a path with no resource, so IsOk stays false
                    // and a later request tries again.
                    Obj = Resources.Load(Path);
                }
            }
            catch (Exception e)
            {
                Debug.Log("ResourceLoad Error!" + e.Message);
            }
        }

        /// <summary>
        /// 同步加载
        /// </summary>
        /// <returns></returns>
        public UnityEngine.Object LoadSync()
        {
            if (!IsOk)
            {
                ResourceLoad();
            }
            return Obj;
        }

        /// <summary>
        /// 外部回调
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public IEnumerator LoadSync(Action<UnityEngine.Object> action)
        {
            if (action == null)
            {
                // A null action ends the coroutine without loading anything.
                Debug.Log("LoadSync action is Null!");
                yield break;
            }

            if (IsOk)
            {
                action(Obj);
                yield break;
            }

            // Loading is deferred by one frame and the callback by another; if the load yields
            // nothing, the callback is never called.
            yield return null;

            if (!IsOk)
            {
                ResourceLoad();
                yield return null;
            }

            if (IsOk)
            {
                action(Obj);
            }
        }

        /// <summary>
        /// 异步加载
        /// </summary>
        /// <param name="action">资源完成的回调</param>
        /// <param name="progress">进度需要的回调</param>
        /// <returns></returns>
        public IEnumerator LoadAsync(Action<UnityEngine.Object> action, Action<float> progress)
        {
            if (action == null)
            {
                Debug.Log("LoadAsync action is Null!");
                yield break;
            }

            if (IsOk)
            {
                action(Obj);
                yield break;
            }

            ResourceRequest req = Resources.LoadAsync(Path);
            // Both loops report progress the same way and together forward every value until
            // isDone; then the asset is stored and passed to action even if it is null.
            while (req.progress < .9f)
            {
                if (progress != null)
                {
                    progress(req.progress);
                }
                yield return null;
            }

            while (!req.isDone)
            {
                if (progress != null)
                {
                    progress(req.progress);
                }
                yield return null;
            }

            Obj = req.asset;

            action(Obj);
        }

        public IEnumerator LoadAsync(Action<UnityEngine.Object> action)
        {
            return LoadAsync(action, null);
        }
    }

    private Dictionary<string, AssetData> assets;

    public AssetData GetAssetDataByPath(string path)
    {
        AssetData data = null;
        // A new entry starts at zero and every call, new or cached, adds one, so the first request
        // leaves RefCount at 1.
        if (!assets.ContainsKey(path))
        {
            data = new AssetData();
            data.Path = path;
            data.RefCount = 0;
            assets.Add(path, data);
        }
        else
        {
            data = assets[path];
        }
        data.RefCount++;
        return data;
    }

    protected override void Initialize()
    {
        base.Initialize();
        // Initialize runs from the base constructor, so assets exists before ShareInstance first
        // returns.
        assets = new Dictionary<string, AssetData>();
    }

    public UnityEngine.Object LoadSync(string path)
    {
        AssetData data = GetAssetDataByPath(path);
        if (data != null)
        {
            return data.LoadSync();
        }
        return null;
    }

    public void LoadSync(string path, Action<UnityEngine.Object> action)
    {
        AssetData data = GetAssetDataByPath(path);
        if (data != null)
        {
            // The coroutine's first step runs inside StartCoroutine, so an already loaded asset
            // reaches action before this method returns.
            CtripManager.ShareInstance.StartCoroutine(data.LoadSync(action));
        }
    }

    public void LoadAsync(string path, Action<UnityEngine.Object> action, Action<float> progress)
    {
        AssetData data = GetAssetDataByPath(path);
        if (data != null)
        {
            CtripManager.ShareInstance.StartCoroutine(data.LoadAsync(action, progress));
        }
    }

    public void LoadAsync(string path, Action<UnityEngine.Object> action)
    {
        AssetData data = GetAssetDataByPath(path);
        if (data != null)
        {
            CtripManager.ShareInstance.StartCoroutine(data.LoadAsync(action));
        }
    }


    private UnityEngine.Object InstantiateSelf(UnityEngine.Object obj)
    {
        if(obj == null)
        {
            Debug.Log("InstantiateSelf obj is Null!");
            return null;
        }
        try
        {
            // Any exception from Instantiate is logged and turned into a null result.
            return UnityEngine.Object.Instantiate(obj);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            return null;
        }
    }

    #region 同步加载并实例化
    /// <summary>
    /// 实例化
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public UnityEngine.Object LoadSyncAndInstantiate(string path)
    {
        // Each call also raises the path's RefCount through LoadSync.
        UnityEngine.Object obj = LoadSync(path);
        if(obj != null)
        {
            return InstantiateSelf(obj);
        }
        return null;
    }

    public void LoadSyncAndInstantiate(string path, Action<UnityEngine.Object> action)
    {
        if(action == null)
        {
            Debug.Log("LoadSyncAndInstantiate action is Null!");
            return;
        }
        // The callback runs only when the load yields an object, so a missing asset ends with no
        // call at all; a failed clone still calls action with null.
        LoadSync(path, delegate (UnityEngine.Object _obj) {
            if (_obj != null)
            {
                action(InstantiateSelf(_obj));
            }
        });
    }
    #endregion

    #region 异步加载并实例化
    public void LoadAsyncAndInstantiate(string path, Action<UnityEngine.Object> action, Action<float> progress)
    {
        if (action == null)
        {
            Debug.Log("LoadSyncAndInstantiate action is Null!");
            return;
        }
        // The progress callback is passed straight through to the asset's async load; only the
        // completion callback is wrapped to instantiate.
        LoadAsync(path, delegate (UnityEngine.Object _obj) {
            if (_obj != null)
            {
                action(InstantiateSelf(_obj));
            }
        }, progress);
    }

    public void LoadAsyncAndInstantiate(string path, Action<UnityEngine.Object> action)
    {
        LoadAsyncAndInstantiate(path, action, null);
    }
    #endregion
}
