/*
 * Declares the abstract steps each subclass supplies: setting up its data, dropping its resource
 * references and swapping assets as a coroutine. It also gives subclasses ResMgr and shader
 * property ids.
 */
using Horizon.Resource;
using System.Collections;
using UnityEngine;

namespace Horizon
{
    /// <summary>
    /// Base of the components that load their object's assets by name.
    /// </summary>
    public abstract class IBaseBundleConfig : MonoBehaviour
    {
        protected ResMgr _resMgr
        {
            get { return Singleton<ResMgr>.Get(); }
        }

        public abstract void InitData();

        public abstract void SetResourceToNull();

        public abstract IEnumerator ChangeHolderAsset();

        /// <summary>
        /// Both load hooks have empty bodies, so calling them has no effect.
        /// </summary>
        protected void OnLoadResourceStart(int count)
        {
        }

        protected void OnLoadResourceFinish()
        {
        }

        /// <summary>
        /// Shader.PropertyToID gives the same id for a name throughout a run.
        /// </summary>
        protected int GetShaderId(string propertyName)
        {
            return Shader.PropertyToID(propertyName);
        }
    }
}
