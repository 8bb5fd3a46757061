using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Horizon.Resource {
    /// <summary>
    /// Finds resources by name in the bundles through its index map, and holds the scene load
    /// settings that SceneBundleMgr reads.
    /// </summary>
    public class ResMgr {
        public ResLoader Loader { get; private set; }
        public ResIdxMap ResIdxMap { get; private set; }
        public Action<AsyncOperation> AsyncLoadCallback { get; set; }
        public Dictionary<string, bool> NoAdditiveSceneDict { get; private set; }

        public ResMgr() {
            this.Loader = new ResLoader();
            this.ResIdxMap = new ResIdxMap();
            this.NoAdditiveSceneDict = new Dictionary<string, bool>();
        }

        // the listener gets (name, asset, errno 0) a frame later
        public void GetAssetAsync(string name, AssetLoadListener listener) {
            Coroutines.Run(LoadAsset(name, listener));
        }

        private IEnumerator LoadAsset(string name, AssetLoadListener listener) {
            yield return null;
            string bundle = this.ResIdxMap.GetBundle(name);
            AssetRef assetRef = new AssetRef();
            assetRef.Asset = BundleLoadManager.Get().Load(bundle == null ? name : bundle + "/" + name, false).assets;
            listener.Invoke(name, assetRef, 0);
        }
    }
}
