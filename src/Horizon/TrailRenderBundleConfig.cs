/*
 * Loads the textures listed in _texPairList and writes them into the shared materials of the
 * TrailRenderer on this object. Awake counts one pending load per pair and starts
 * ChangeHolderAsset. When there are pairs, that coroutine waits for _resMgr, then loads each named
 * texture through BundleLoadManager and passes the result directly to OnAssetLoaded. Each call
 * marks one load finished, records the loader id, writes the texture into every pair with that
 * name and sets the trail's enabled state from isStartEnableRender. OnDestroy releases every
 * recorded loader id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attach this script as a parent to a TrailRenderer game component.
/// The script Finds the TrailRenderer Component in the current GameObject.
/// </summary>
namespace Horizon
{
    public class TrailRenderBundleConfig : IBaseBundleConfig
    {
        private TrailRenderer _trailRender;
        /// <summary>
        /// Each entry gives the texture asset name, the material slot and the shader property.
        /// Entries may share a texture name.
        /// </summary>
        public List<ShaderTextureNamePair> _texPairList = new List<ShaderTextureNamePair>();
        /// <summary>
        /// Enabled state given to the trail after a texture is applied, or at once when the list is
        /// empty.
        /// </summary>
        public bool isStartEnableRender = true;
        /// <summary>
        /// Ids of loads that returned an asset, one per successful Load call, released in
        /// OnDestroy.
        /// </summary>
        private List<int> mAssetRefs = new List<int>();


        public override void InitData()
        {
            _trailRender = GetComponent<TrailRenderer>();
        }

        /// <summary>
        /// Whatever isScene is passed, this runs InitData and turns off the TrailRenderer it finds.
        /// The trail stays off until a texture is applied or the list turns out to be empty.
        /// </summary>
        public void InitData(bool isScene)
        {
            isScene = false;
            if (!isScene)
            {
                InitData();
                if (_trailRender != null)
                {
                    _trailRender.enabled = false;
                }
            }
        }

        public override void SetResourceToNull()
        {
            _trailRender = GetComponent<TrailRenderer>();
        }

        public void Awake()
        {
            // Counts one pending load per pair. Each is matched by OnLoadResourceFinish in
            // OnAssetLoaded, or below when a texture name is empty.
            OnLoadResourceStart(_texPairList.Count);
            _trailRender = GetComponent<TrailRenderer>();
            // Sized for at most one id per pair.
            mAssetRefs.Capacity = _texPairList.Count;
            StartCoroutine(ChangeHolderAsset());
        }

        public override IEnumerator ChangeHolderAsset()
        {
            // With textures to load, waits a frame at a time until _resMgr is set, then loads.
            while (_resMgr == null)
            {
                if (_texPairList.Count > 0)
                {
                    yield return null;
                }
                else
                {
                    break;
                }
            }
            for (int index = 0; index < _texPairList.Count; index++)
            {
                ShaderTextureNamePair pair = _texPairList[index];
                if (!string.IsNullOrEmpty(pair.textureName))
                {
                    // The loop never yields, so all pairs are loaded and applied within one frame,
                    // each with error 0.
                    LoadData data = BundleLoadManager.Get().Load(pair.textureName, true);
                    OnAssetLoaded(pair.textureName, data, 0);
                }
                else
                {
                    Debug.LogError("texture name is null of name = " + gameObject.name);
                    OnLoadResourceFinish();
                }
            }

            // OnAssetLoaded never runs for an empty list, so the trail's state is set only here in
            // that case.
            if (_texPairList.Count == 0)
            {
                _trailRender.enabled = isStartEnableRender;
            }
        }


        private void OnAssetLoaded(string name, LoadData data, int error)
        {
            // The finish is counted before the null check, so the count stays balanced. A missing
            // asset records no id and leaves the trail off.
            OnLoadResourceFinish();
            if (data.assets == null)
            {
                return;
            }
            Texture texture = (Texture)data.assets;
            mAssetRefs.Add(data.loaderId);
            Texture assetTexture = null;
            if (texture != null)
            {
                assetTexture = texture;
            }
            // Pairs are matched by name, so a texture named by two pairs is written into both
            // slots on each of its two loads.
            for (int i = 0; i < _texPairList.Count; i++)
            {
                ShaderTextureNamePair pair = _texPairList[i];
                if (pair.textureName == name)
                {
                    TrailRenderer render = _trailRender;
                    if (render != null)
                    {
                        // Example: with 1 shared material, materialIndex 1 gives 1 < 2, which is
                        // logged and skipped; materialIndex 0 gives 1 < 1, which is false, so the
                        // texture is applied.
                        if (render.sharedMaterials.Length < (pair.materialIndex + 1))
                        {
                            Debug.LogError("the material index is not right ! name = " + name);
                        }
                        else
                        {
                            // Writes into the shared material asset, so other renderers that use
                            // that material get the same texture.
                            render.sharedMaterials[pair.materialIndex].SetTexture(GetShaderId(pair.propertyName), assetTexture);
                        }
                    }
                    else
                    {
                        Debug.LogError("There is no TrailRenderer of : " + name);
                    }
                }
            }

            if (_trailRender != null)
            {
                _trailRender.enabled = isStartEnableRender;
            }
        }

        public void ResetTextureBack()
        {
        }

        /// <summary>
        /// Each id is released once, matching the Load call that produced it; the list is then
        /// emptied.
        /// </summary>
        private void OnDestroy()
        {
            foreach (int loaderId in mAssetRefs)
            {
                BundleLoadManager.Get().ReleaseLoader(loaderId);
            }
            mAssetRefs.Clear();
        }
    }
}
