using Horizon.Resource;
using System.Collections;
using UnityEngine;

namespace Horizon
{
    /// <summary>
    /// Base of the components that load their object's assets by name; counts the loads still
    /// pending.
    /// </summary>
    public abstract class IBaseBundleConfig : MonoBehaviour
    {
        private int _pendingLoads;

        protected ResMgr _resMgr
        {
            get { return Singleton<ResMgr>.Get(); }
        }

        public abstract void InitData();

        public abstract void SetResourceToNull();

        public abstract IEnumerator ChangeHolderAsset();

        protected void OnLoadResourceStart(int count)
        {
            _pendingLoads += count;
        }

        protected void OnLoadResourceFinish()
        {
            _pendingLoads--;
        }

        protected int GetShaderId(string propertyName)
        {
            return Shader.PropertyToID(propertyName);
        }
    }
}
