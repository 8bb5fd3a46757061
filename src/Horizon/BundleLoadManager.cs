/*
 * Loads assets by "folder/name", first from a bundle folder under StreamingAssets and otherwise
 * from Resources. Each Load stores a LoadData under a new id in loaders. ReleaseLoader drops that
 * entry and destroys the asset only if Load instantiated it. Opened bundles are cached by folder
 * name and reused until Clear, which releases every loader and then unloads all the bundles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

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
            // "Bundle/Hero" gives bundle "Bundle" and asset "Hero". With no slash the index is -1
            // and the whole path is the asset name; a leading slash (index 0) also skips bundles.
            int index = path.LastIndexOf('/');
            string assetName = path.Substring(index + 1);
            Object asset = null;
            if (index > 0)
            {
                string bundleName = path.Substring(0, index);
                string bundlePath = Path.Combine(Application.streamingAssetsPath, bundleName);
                // A file with this name and any extension counts, and the first match's extension
                // picks the type to load.
                string file = Directory.Exists(bundlePath) ? Directory.GetFiles(bundlePath, assetName + ".*").FirstOrDefault() : null;
                if (file != null)
                {
                    if (!bundles.ContainsKey(bundleName))
                    {
                        bundles.Add(bundleName, AssetBundle.LoadFromFile(bundlePath));
                    }
                    asset = bundles[bundleName].LoadAsset(assetName, AssetType(file));
                }
            }
            // Also reached when the bundle folder exists but has no matching file.
            if (asset == null)
            {
                asset = Resources.Load(path);
            }
            LoadData data = new LoadData();
            // Only GameObjects are instantiated. Other assets are returned as loaded even when
            // isInstantiate is true, so ReleaseLoader won't destroy them.
            if (isInstantiate && asset is GameObject)
            {
                asset = Object.Instantiate(asset);
                asset.name = assetName;
                data.isInstance = true;
            }
            data.assets = asset;
            // Ids start at 1 and grow by one with each Load.
            data.loaderId = ++lastLoaderId;
            loaders.Add(data.loaderId, data);
            return data;
        }

        // A bundle file's kind comes from its extension; art and audio files are empty placeholders.
        private static Type AssetType(string file)
        {
            switch (Path.GetExtension(file))
            {
                case ".png":
                case ".jpg":
                case ".tga":
                case ".exr":
                    return typeof(Texture2D);
                case ".wav":
                case ".ogg":
                case ".mp3":
                    return typeof(AudioClip);
                // Any other extension, or none, is loaded as a GameObject.
                default:
                    return typeof(GameObject);
            }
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
            // Iterates over a copy of the keys because ReleaseLoader removes entries from loaders.
            foreach (int loaderId in new List<int>(loaders.Keys))
            {
                ReleaseLoader(loaderId);
            }
            foreach (AssetBundle bundle in bundles.Values)
            {
                // Passing true also unloads the objects already loaded from each bundle.
                bundle.Unload(true);
            }
            bundles.Clear();
        }
    }
}
