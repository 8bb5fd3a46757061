/*
 * Holds the loaded asset that ResMgr passes to load listeners.
 */
namespace Horizon.Resource {
    public class AssetRef {
        public UnityEngine.Object Asset;
    }
}
