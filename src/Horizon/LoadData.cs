namespace Horizon
{
    /// <summary>
    /// One load of BundleLoadManager: the asset (or its instance) and the id that releases it.
    /// </summary>
    public class LoadData
    {
        public UnityEngine.Object assets;
        public int loaderId;
        public bool isInstance;
    }
}
