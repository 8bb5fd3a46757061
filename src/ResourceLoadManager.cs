/*
 * Singleton asset cache keyed by name. Meshes, textures and audio are loaded once through
 * BundleLoadManager, and the manager keeps both the asset and its loader id; Clear releases those
 * ids and empties the caches. Materials are never loaded here: callers get a cached pair or a
 * fresh placeholder and write configured materials back themselves. Shaders are found by name and
 * cached.
 */
using UnityEngine;
using System.Collections.Generic;
using Horizon;
using Horizon.Manager;

public class ResourceLoadManager : Singleton<ResourceLoadManager>
{
    public Map<string, int> MeshLoaderIdCacheMap = new Map<string, int>();
    public Map<string, GameObject> MeshCacheMap = new Map<string, GameObject>();
    /// <summary>
    /// The bool marks whether the cached material has already been configured by a caller.
    /// </summary>
    public Map<string, KeyValuePair<Material, bool>> MaterialCacheMap = new Map<string, KeyValuePair<Material, bool>>();
    public Map<string, int> TextureLoaderIdCacheMap = new Map<string, int>();
    public Map<string, Texture> TextureCacheMap = new Map<string, Texture>();
    public Map<string, Shader> ShaderCacheMap = new Map<string, Shader>();
    public Map<string, AudioClip> AudioCacheMap = new Map<string, AudioClip>();
    public Map<string, int> AudioLoaderIdCacheMap = new Map<string, int>();

    public GameObject GetMesh(string meshName)
    {
        if (!MeshCacheMap.ContainsKey(meshName))
        {
            // Mesh and texture names are loaded under "Obj/", while audio names are used as given.
            LoadData loadData = Singleton<BundleLoadManager>.Get().Load("Obj/" + meshName, true);
            GameObject mGameObject = (GameObject)loadData.assets;
            // The loaded GameObject is parented under the resource pool and deactivated, so
            // callers read its components as a template.
            Util.SetParent(mGameObject.transform, LoaderPoolManager.Get().GetPoolTypeParent(EntityType.Resource).transform);
            mGameObject.SetActive(false);
            MeshCacheMap.Add(meshName, mGameObject);
            MeshLoaderIdCacheMap.Add(meshName, loadData.loaderId);
            return mGameObject;
        }
        else
        {
            return MeshCacheMap[meshName];
        }
    }

    public KeyValuePair<Material, bool> GetMaterial(string materialName)
    {
        if (!MaterialCacheMap.ContainsKey(materialName))
        {
            // An uncached name gets a new Material on every call, and it is not stored. Two calls
            // with the same name return two different materials until one is written back to the
            // cache.
            return new KeyValuePair<Material, bool>(new Material(Shader.Find("Mobile/Diffuse")), false);
        }
        else
        {
            return MaterialCacheMap[materialName];
        }
    }

    public Texture GetTexture(string textureName)
    {
        if (!TextureCacheMap.ContainsKey(textureName))
        {
            LoadData loadData = Singleton<BundleLoadManager>.Get().Load("Obj/" + textureName, true);
            Texture mTexture = (Texture)loadData.assets;
            TextureCacheMap.Add(textureName, mTexture);
            TextureLoaderIdCacheMap.Add(textureName, loadData.loaderId);
            return mTexture;
        }
        else
        {
            return TextureCacheMap[textureName];
        }
    }

    public Shader GetShader(string shaderName)
    {
        if (!ShaderCacheMap.ContainsKey(shaderName))
        {
            // Shader.Find returns null for an unknown name, and that null is cached too.
            Shader mShader = Shader.Find(shaderName);
            ShaderCacheMap.Add(shaderName, mShader);
        }

        return ShaderCacheMap[shaderName];
    }

    public AudioClip GetAudioClip(string audioName)
    {
        if (!AudioCacheMap.ContainsKey(audioName))
        {
            LoadData loadData = Singleton<BundleLoadManager>.Get().Load(audioName, true);
            AudioClip audioClip = (AudioClip)loadData.assets;
            AudioCacheMap.Add(audioName, audioClip);
            AudioLoaderIdCacheMap.Add(audioName, loadData.loaderId);
            return audioClip;
        }
        else
        {
            return AudioCacheMap[audioName];
        }
    }

    public void Clear()
    {
        // Loader ids are released before their maps are cleared; ShaderCacheMap is not cleared.
        foreach (KeyValuePair<string, int> kvp in MeshLoaderIdCacheMap)
        {
            Singleton<BundleLoadManager>.Get().ReleaseLoader(kvp.Value);
        }
        MeshLoaderIdCacheMap.Clear();
        MeshCacheMap.Clear();
        MaterialCacheMap.Clear();
        foreach (KeyValuePair<string, int> kvp in TextureLoaderIdCacheMap)
        {
            Singleton<BundleLoadManager>.Get().ReleaseLoader(kvp.Value);
        }
        TextureLoaderIdCacheMap.Clear();
        TextureCacheMap.Clear();
        foreach (KeyValuePair<string, int> kvp in AudioLoaderIdCacheMap)
        {
            Singleton<BundleLoadManager>.Get().ReleaseLoader(kvp.Value);
        }
        AudioCacheMap.Clear();
        AudioLoaderIdCacheMap.Clear();
        // The pool and bundle managers are cleared last, after every loader id has been released.
        LoaderPoolManager.Get().Clear();
        BundleLoadManager.Get().Clear();
    }
}
