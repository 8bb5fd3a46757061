using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Horizon
{
    /// <summary>
    /// Loads "Bundle/name" from the bundle folder of that name under StreamingAssets, else the
    /// path from Resources; each load has a loader id, and releasing it destroys its instance.
    /// </summary>
    public class BundleLoadManager : Singleton<BundleLoadManager>
    {
        private int lastLoaderId;
        private Dictionary<int, LoadData> loaders = new Dictionary<int, LoadData>();
        private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

        public LoadData Load(string path, bool isInstantiate)
        {
            int index = path.LastIndexOf('/');
            string assetName = path.Substring(index + 1);
            Object asset = null;
            if (index > 0)
            {
                AssetBundle bundle = GetBundle(path.Substring(0, index));
                if (bundle != null)
                {
                    asset = bundle.LoadAsset(assetName);
                }
            }
            if (asset == null)
            {
                asset = Resources.Load(path);
            }
            LoadData data = new LoadData();
            if (isInstantiate && asset is GameObject)
            {
                asset = Object.Instantiate(asset);
                asset.name = assetName;
                data.isInstance = true;
            }
            data.assets = asset;
            data.loaderId = ++lastLoaderId;
            loaders.Add(data.loaderId, data);
            return data;
        }

        private AssetBundle GetBundle(string bundleName)
        {
            AssetBundle bundle;
            if (!bundles.TryGetValue(bundleName, out bundle))
            {
                string bundlePath = Path.Combine(Application.streamingAssetsPath, bundleName);
                bundle = Directory.Exists(bundlePath) ? AssetBundle.LoadFromFile(bundlePath) : null;
                bundles.Add(bundleName, bundle);
            }
            return bundle;
        }

        public void ReleaseLoader(int loaderId)
        {
            LoadData data;
            if (loaders.TryGetValue(loaderId, out data))
            {
                loaders.Remove(loaderId);
                if (data.isInstance && data.assets != null)
                {
                    Object.Destroy(data.assets);
                }
            }
        }

        public void Clear()
        {
            foreach (int loaderId in new List<int>(loaders.Keys))
            {
                ReleaseLoader(loaderId);
            }
            foreach (AssetBundle bundle in bundles.Values)
            {
                if (bundle != null)
                {
                    bundle.Unload(true);
                }
            }
            bundles.Clear();
        }
    }
}
