namespace Horizon.Resource {
    /// <summary>
    /// Target methods take (string name, AssetRef asset, int errno).
    /// </summary>
    public class AssetLoadListener : LoadListener {
        public AssetLoadListener(object target, string methodName)
            : base(target, methodName) {
        }
    }
}
