using System.IO;
using UnityEngine;

namespace Horizon.Resource {
    /// <summary>
    /// Bundles are folders under StreamingAssets, named as the bundle.
    /// </summary>
    public class ResLoader {
        public string GetAssetPath(string bundleName) {
            return Path.Combine(Application.streamingAssetsPath, bundleName);
        }
    }
}
