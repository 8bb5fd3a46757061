/*
 * Loads the textures listed in _texPairList and writes them into the shared materials of the
 * MeshRenderer on this object. Awake counts one pending load per pair and starts
 * ChangeHolderAsset. When there are pairs, that coroutine waits for _resMgr, then loads each named
 * texture through BundleLoadManager and hands the result straight to OnAssetLoaded. OnAssetLoaded
 * writes the texture into the slot and shader property of every pair with that name, then sets the
 * renderer's enabled state from isStartEnableRender. Loader ids are kept in mAssetRefs and
 * released in OnDestroy.
 */
using Horizon;
using Horizon.Resource;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Horizon
{
    public class MeshRenderBundleConfig : IBaseBundleConfig
    {
        private MeshRenderer _meshRender;
        /// <summary>
        /// Each entry names a texture asset and the material slot and shader property it goes into.
        /// Several entries may name the same texture.
        /// </summary>
        public List<ShaderTextureNamePair> _texPairList = new List<ShaderTextureNamePair>();

        /// <summary>
        /// Enabled state given to the renderer after a texture has been applied, or at once when
        /// there are no pairs.
        /// </summary>
        public bool isStartEnableRender = true;
        /// <summary>
        /// Ids of loads that returned an asset. A texture named by two pairs is loaded twice, so it
        /// is recorded twice and released twice.
        /// </summary>
        private List<int> mAssetRefs = new List<int>();

        public override void InitData()
        {
            _meshRender = GetComponent<MeshRenderer>();
        }

        /// <summary>
        /// Whatever isScene is passed, this runs InitData and turns off the MeshRenderer it finds.
        /// The renderer stays off until OnAssetLoaded or the empty-list branch turns it on again.
        /// </summary>
        public void InitData(bool isScene)
        {
            isScene = false;
            if (!isScene)
            {
                InitData();
                if (_meshRender != null)
                {
                    _meshRender.enabled = false;
                }
            }
        }

        public override void SetResourceToNull()
        {
            _meshRender = GetComponent<MeshRenderer>();
        }

        public void Awake()
        {
            // One pending load is counted per pair, and each is matched by OnLoadResourceFinish in
            // OnAssetLoaded, or in ChangeHolderAsset when its texture name is empty.
            OnLoadResourceStart(_texPairList.Count);
            _meshRender = GetComponent<MeshRenderer>();
            // At most one id is recorded per pair, so this capacity is enough for all loads.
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
                    // No yield happens inside this loop, so every pair is loaded and applied in
                    // the same frame. Each result goes to OnAssetLoaded with error 0.
                    LoadData data = BundleLoadManager.Get().Load(pair.textureName, true);
                    OnAssetLoaded(pair.textureName, data, 0);
                }
                else
                {
                    Debug.LogError("texture name is null of name = " + gameObject.name);
                    OnLoadResourceFinish();
                }
            }

            // With no pairs OnAssetLoaded never runs, so this is the only place where the renderer
            // is turned back on.
            if (_texPairList.Count == 0)
            {
                _meshRender.enabled = isStartEnableRender;
            }
        }

        private void OnAssetLoaded(string name, LoadData data, int error)
        {
            // The finish is counted first. A load with no asset returns right after this, records
            // no id and leaves the renderer as it was.
            OnLoadResourceFinish();
            if (data.assets == null)
            {
                return;
            }
            mAssetRefs.Add(data.loaderId);
            Texture assetTexture = null;
            if (data.assets != null)
            {
                assetTexture = data.assets as Texture;
            }
            // The callback matches pairs by name. If two pairs both name texture A, each of the
            // two loads writes A into both slots.
            for (int i = 0; i < _texPairList.Count; i++)
            {
                ShaderTextureNamePair pair = _texPairList[i];
                if (pair.textureName == name)
                {
                    MeshRenderer renderer = _meshRender;
                    if (renderer != null)
                    {
                        // Bounds check example: with 2 shared materials, materialIndex 2 gives 2 <
                        // 3, which is logged and skipped; materialIndex 1 gives 2 < 2, which is
                        // false, so the texture is applied.
                        if (renderer.sharedMaterials.Length < (pair.materialIndex + 1))
                        {
                            Debug.LogError("the material index is not right ! name = " + name);
                        }
                        else
                        {
                            // sharedMaterials returns the shared material assets, so the texture
                            // is seen by every renderer that uses the same material.
                            renderer.sharedMaterials[pair.materialIndex].SetTexture(GetShaderId(pair.propertyName), assetTexture);
                        }
                    }
                    else
                    {
                        Debug.LogError("There is no Meshrender of : " + name);
                    }
                }
            }

            if (_meshRender != null)
            {
                _meshRender.enabled = isStartEnableRender;
            }
        }

        public void ResetTextureBack()
        {
        }

        /// <summary>
        /// Each recorded id is released exactly once, matching one successful Load call.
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
