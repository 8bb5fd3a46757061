/*
 * Assigns a mesh, loaded by name, to the MeshFilter on this object. Start counts one pending load
 * and starts ChangeHolderAsset. When meshFilterName is set, that coroutine waits for _resMgr and
 * asks it for the asset, with OnAssetLoaded as the callback. The loaded asset can be a Mesh, which
 * is used directly, or a GameObject, which supplies the mesh from its root MeshFilter or else from
 * a child named childMeshFilterName. When _bundleEnable is false, Start and SetResourceToNull do
 * nothing.
 */
using Horizon;
using System.Collections;
using UnityEngine;

namespace Horizon
{
    public class MeshFilterBundleConfig : IBaseBundleConfig
    {
        /// <summary>
        /// Asset name passed to _resMgr; when it is empty nothing is requested and only a warning
        /// is logged.
        /// </summary>
        public string meshFilterName;
        /// <summary>
        /// Child looked up by exact name when the loaded GameObject has no MeshFilter on its root.
        /// </summary>
        public string childMeshFilterName;
        private MeshFilter _meshFilter;
        /// <summary>
        /// Set at the end of OnAssetLoaded even when no mesh was assigned, so it only means the
        /// callback ran.
        /// </summary>
        public bool isAssetLoaded;
        public bool _bundleEnable = true;

        public override void InitData()
        {
            _meshFilter = GetComponent<MeshFilter>();
        }

        public override void SetResourceToNull()
        {
            if (!_bundleEnable)
            {
                return;
            }
            _meshFilter = GetComponent<MeshFilter>();
        }

        public void Start()
        {
            if (!_bundleEnable)
            {
                return;
            }
            // Exactly one load is counted, and it is matched by the single OnLoadResourceFinish in
            // OnAssetLoaded, or in ChangeHolderAsset when the name is empty.
            OnLoadResourceStart(1);
            _meshFilter = GetComponent<MeshFilter>();
            StartCoroutine(ChangeHolderAsset());
        }

        public override IEnumerator ChangeHolderAsset()
        {
            // The loop waits a frame at a time for _resMgr only when there is a name to load; with
            // an empty name it breaks at once, since _resMgr is never used on that path.
            while (_resMgr == null)
            {
                if (!string.IsNullOrEmpty(meshFilterName))
                {
                    yield return null;
                }
                else
                {
                    break;
                }
            }
            if (!string.IsNullOrEmpty(meshFilterName))
            {
                // The listener names OnAssetLoaded on this component as the method to receive the
                // result.
                _resMgr.GetAssetAsync(meshFilterName, new Horizon.Resource.AssetLoadListener(this, "OnAssetLoaded"));
            }
            else
            {
                // With an empty name nothing is requested, so the load counted in Start is
                // marked finished here.
                Debug.LogWarning("WAINNING : >>> mesh name is null of name = " + gameObject.name);
                OnLoadResourceFinish();
            }
        }

        private void OnAssetLoaded(string name, Horizon.Resource.AssetRef meshAsset, int error)
        {
            // The finish is counted before any check, so the pending count still drops to zero
            // when the asset is null or of an unexpected type.
            OnLoadResourceFinish();
            if (meshAsset.Asset != null)
            {
                // The mesh is taken from the first source that has one: the asset itself if it is
                // a Mesh, then the root MeshFilter of a GameObject, then its matching child.
                if (meshAsset.Asset is Mesh)
                {
                    _meshFilter.sharedMesh = meshAsset.Asset as Mesh;
                }
                else if (meshAsset.Asset is GameObject)
                {
                    MeshFilter meshFilter = (meshAsset.Asset as GameObject).GetComponent<MeshFilter>();
                    if (meshFilter != null)
                    {
                        _meshFilter.sharedMesh = meshFilter.sharedMesh;
                    }
                    else
                    {
                        GetMeshGameObjectChildMesh(name, meshAsset.Asset as GameObject);
                    }
                }
                else
                {
                    Debug.LogError("meshAsset.Asset : " + meshAsset.Asset);
                }
            }
            else
            {
                Debug.LogError("The mesh asset name is null name = " + name);
            }
            isAssetLoaded = true;
        }

        /// <summary>
        /// Only direct children are scanned. Every child with a matching name assigns its mesh, so
        /// with duplicate names the last match wins. When no child matches, nothing is assigned and
        /// nothing is logged.
        /// </summary>
        public void GetMeshGameObjectChildMesh(string assetName, GameObject obj)
        {
            int childNum = obj.transform.childCount;
            for (int idx = 0; idx < childNum; idx++)
            {
                if (obj.transform.GetChild(idx).name == childMeshFilterName)
                {
                    MeshFilter meshFilter = obj.transform.GetChild(idx).GetComponent<MeshFilter>();
                    if (meshFilter != null)
                    {
                        _meshFilter.sharedMesh = meshFilter.sharedMesh;
                    }
                    else
                    {
                        Debug.LogError("The sharedMesh is null by name = " + childMeshFilterName);
                    }
                }
            }
        }

        public void ResetTextureBack()
        {
            if (!_bundleEnable)
            {
                return;
            }
        }
    }
}
