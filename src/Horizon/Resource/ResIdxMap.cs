using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Horizon.Resource {
    /// <summary>
    /// Maps each asset or scene name to the bundle folder under StreamingAssets whose files hold
    /// it; built on first use.
    /// </summary>
    public class ResIdxMap {
        private Dictionary<string, string> bundleOfName;

        public string GetBundle(string name) {
            if (this.bundleOfName == null) {
                this.bundleOfName = new Dictionary<string, string>();
                if (Directory.Exists(Application.streamingAssetsPath)) {
                    foreach (string dir in Directory.GetDirectories(Application.streamingAssetsPath)) {
                        foreach (string file in Directory.GetFiles(dir)) {
                            this.bundleOfName[Path.GetFileNameWithoutExtension(file)] = Path.GetFileName(dir);
                        }
                    }
                }
            }
            string bundle;
            this.bundleOfName.TryGetValue(name, out bundle);
            return bundle;
        }
    }
}
