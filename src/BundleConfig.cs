/*
 * Rebuilds a renderer on its own GameObject from stored resource names. SetResource fetches the
 * main and trail materials from ResourceLoadManager. It then adds or reuses a mesh, skinned or
 * particle renderer and copies mesh data from a cached model, either from the model root, a child
 * named after the mesh, or a child one level under parentNode. Any material that came back
 * unconfigured gets its shader and properties set and is written back to the shared cache, so
 * later configs naming it reuse it. The component destroys itself at the end, so each instance
 * applies once.
 */
using UnityEngine;
using System.Collections.Generic;
using Horizon;

public class BundleConfig : MonoBehaviour
{
    /// <summary>
    /// Selects the switch branch. Nothing matches no case, so only the material setup runs.
    /// </summary>
    public RendererType RendererType = RendererType.Nothing;
    public BundleConfigResource sceneResource;

    public void SetResource(bool isEditorMode)
    {
        // GetMaterial returns either a cached pair flagged true or a fresh Mobile/Diffuse material
        // flagged false. That flag decides whether the shader and property setup below runs.
        KeyValuePair<Material, bool> mData = new KeyValuePair<Material, bool>();
        KeyValuePair<Material, bool> mTrailData = new KeyValuePair<Material, bool>();
        if (isEditorMode)
        {
            mData = ResourceLoadManager.Get().GetMaterial(sceneResource.material);
            mTrailData = ResourceLoadManager.Get().GetMaterial(sceneResource.trailMaterial);
        }
        else
        {
            mData = ResourceLoadManager.Get().GetMaterial(sceneResource.material);
            mTrailData = ResourceLoadManager.Get().GetMaterial(sceneResource.trailMaterial);
        }
     
        GameObject mesh = null;
        switch (this.RendererType)
        {
            case RendererType.MeshRenderer:
                MeshFilter mf = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
                if (!mf)
                {
                    mf = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
                }

                MeshRenderer mr = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
                if (!mr)
                {
                    mr = (MeshRenderer)gameObject.AddComponent(typeof(MeshRenderer));
                }
                // Turns off probes, shadows and motion vectors on this renderer.
                mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
                mr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
                mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                mr.receiveShadows = false;
                mr.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;

                // GetMesh returns the cached, inactive model GameObject, loading it on the first
                // request; mesh here is that GameObject, not a Mesh.
                mesh = ResourceLoadManager.Get().GetMesh(sceneResource.fbxName);

                MeshFilter mfPre = mesh.GetComponent<MeshFilter>();  //原始资源
                // If the model root carries a MeshFilter its mesh is used; otherwise
                // SetChildResource searches its children by sceneResource.mesh.
                if (mfPre != null)
                {
                    mf.sharedMesh = mfPre.sharedMesh;
                }
                else
                {
                    SetChildResource(mesh, mf, null);
                }

                // The material is assigned before it is configured below, which works because both
                // refer to the same Material instance.
                mr.sharedMaterial = mData.Key;
                // Lightmapped renderers read their stored lightmap slot with the saved scale and
                // offset.
                if (sceneResource.lightmapIndex != -1 && sceneResource.lightmapScaleOffset != Vector4.zero)
                {
                    // An index of -1 or an all-zero scale/offset skips this, leaving the
                    // renderer's lightmap fields untouched. The index points into the
                    // LightmapSettings.lightmaps array that SceneBuilder fills.
                    mr.lightmapIndex = sceneResource.lightmapIndex;
                    mr.lightmapScaleOffset = sceneResource.lightmapScaleOffset;
                }
                break;
            case RendererType.SkinnedMeshRenderer:
                SkinnedMeshRenderer smr = (SkinnedMeshRenderer)gameObject.GetComponent(typeof(SkinnedMeshRenderer));
                if (!smr)
                {
                    smr = (SkinnedMeshRenderer)gameObject.AddComponent(typeof(SkinnedMeshRenderer));
                }

                smr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
                smr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
                smr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                smr.receiveShadows = false;
                smr.skinnedMotionVectors = false;
                smr.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
                mesh = ResourceLoadManager.Get().GetMesh(sceneResource.fbxName);

                mesh.GetComponent<SkinnedMeshRenderer>();
                // Skinned renderers always go through SetChildResource with a null MeshFilter,
                // which selects its bone-remapping path.
                SetChildResource(mesh, null, smr);

                smr.sharedMaterial = mData.Key;
                break;
            case RendererType.ParticleSystemRenderer:
                // GetComponent does not add a renderer here, so this branch relies on the
                // GameObject already having a ParticleSystemRenderer.
                ParticleSystemRenderer parMr = gameObject.GetComponent<ParticleSystemRenderer>();
                // When isRendererEnable is false the particle renderer is left as is, but the
                // material setup below still runs.
                if (sceneResource.isRendererEnable)
                {
                    parMr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
                    parMr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
                    parMr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    parMr.receiveShadows = false;

                    if (mData.Key)
                    {
                        parMr.sharedMaterial = mData.Key;
                    }
                    if (mTrailData.Key)
                    {
                        parMr.trailMaterial = mTrailData.Key;
                    }
                    parMr.enabled = true;
                }
                break;
        }

        // A false flag marks a freshly created material. For example, if two configs name "Rock",
        // the first gets a new material, configures it and caches it under "Rock". The second then
        // gets the cached pair flagged true and skips this block.
        if (mData.Key != null && !mData.Value)
        {
            Material mMaterial = mData.Key;
            // The name is set to the resource name because the cache write at the end of this
            // block uses it as the key.
            mMaterial.name = sceneResource.material;
            mMaterial.shader = ResourceLoadManager.Get().GetShader(sceneResource.shader);

            // Applies each stored property by its type; Range is written as a float, like Float.
            for (int i = 0; i < sceneResource.shaderProperty.Count; i++)
            {
                ShaderProperty sp = sceneResource.shaderProperty[i];

                if (sp.type == ShaderPropertyType.Color)
                {
                    mMaterial.SetColor(sp.propertyName, sp.colorValue);
                }
                else if (sp.type == ShaderPropertyType.Vector)
                {
                    mMaterial.SetVector(sp.propertyName, sp.vectorValue);
                }
                else if (sp.type == ShaderPropertyType.Float)
                {
                    mMaterial.SetFloat(sp.propertyName, sp.floatValue);
                }
                else if (sp.type == ShaderPropertyType.Range)
                {
                    mMaterial.SetFloat(sp.propertyName, sp.floatValue);
                }
                else if (sp.type == ShaderPropertyType.TexEnv)
                {
                    // Only empty texture slots are filled, so a texture already on the material is
                    // kept.
                    if (mMaterial.GetTexture(sp.propertyName) == null)
                    {
                        if (!string.IsNullOrEmpty(sp.stringValue))
                        {
                            // The mip bias is set on the shared cached Texture object, so it
                            // affects every material using that texture; the second GetTexture
                            // call returns the same cached texture.
                            ResourceLoadManager.Get().GetTexture(sp.stringValue).mipMapBias = -0.5f;
                            mMaterial.SetTexture(sp.propertyName, ResourceLoadManager.Get().GetTexture(sp.stringValue));
                            // vectorValue packs the offset in x and y and the scale in z and w.
                            // For example, (0, 0, 2, 2) means no offset and two tiles.
                            mMaterial.SetTextureOffset(sp.propertyName, new Vector2(sp.vectorValue.x, sp.vectorValue.y));
                            mMaterial.SetTextureScale(sp.propertyName, new Vector2(sp.vectorValue.z, sp.vectorValue.w));
                        }
                    }
                }
            }

            // 缓存材质
            ResourceLoadManager.Get().MaterialCacheMap[mData.Key.name] = new KeyValuePair<Material, bool>(mData.Key, true);
        }

        // The same setup runs for the trail material, except that no mip bias is applied to its
        // textures.
        if (mTrailData.Key != null && !mTrailData.Value)
        {
            Material mMaterial = mTrailData.Key;
            mMaterial.name = sceneResource.trailMaterial;
            mMaterial.shader = ResourceLoadManager.Get().GetShader(sceneResource.trailShader);

            for (int i = 0; i < sceneResource.trailShaderProperty.Count; i++)
            {
                ShaderProperty sp = sceneResource.trailShaderProperty[i];

                if (sp.type == ShaderPropertyType.Color)
                {
                    mMaterial.SetColor(sp.propertyName, sp.colorValue);
                }
                else if (sp.type == ShaderPropertyType.Vector)
                {
                    mMaterial.SetVector(sp.propertyName, sp.vectorValue);
                }
                else if (sp.type == ShaderPropertyType.Float)
                {
                    mMaterial.SetFloat(sp.propertyName, sp.floatValue);
                }
                else if (sp.type == ShaderPropertyType.Range)
                {
                    mMaterial.SetFloat(sp.propertyName, sp.floatValue);
                }
                else if (sp.type == ShaderPropertyType.TexEnv)
                {
                    if (mMaterial.GetTexture(sp.propertyName) == null)
                    {
                        if (!string.IsNullOrEmpty(sp.stringValue))
                        {                        
                            mMaterial.SetTexture(sp.propertyName, ResourceLoadManager.Get().GetTexture(sp.stringValue));
                            mMaterial.SetTextureOffset(sp.propertyName, new Vector2(sp.vectorValue.x, sp.vectorValue.y));
                            mMaterial.SetTextureScale(sp.propertyName, new Vector2(sp.vectorValue.z, sp.vectorValue.w));
                        }
                    }
                }
            }

            // 缓存材质
            ResourceLoadManager.Get().MaterialCacheMap[mTrailData.Key.name] = new KeyValuePair<Material, bool>(mTrailData.Key, true);
        }

        // Only this component is destroyed; the GameObject and the renderers set up above remain.
        Destroy(this);
    }

    /// <summary>
    /// Scans the model's direct children for the name sceneResource.mesh, and also the children of
    /// a direct child named sceneResource.parentNode. A non-null mf selects the static-mesh path
    /// and a null one the skinned path. Each match overwrites the previous assignment.
    /// </summary>
    void SetChildResource(GameObject obj, MeshFilter mf, SkinnedMeshRenderer smr)
    {
        // This list collects the bone transforms for every match found in one call.
        List<Transform> actors = new List<Transform>();
        int count = obj.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            if (obj.transform.GetChild(i).name.Equals(sceneResource.mesh))
            {
                if (mf != null)
                {
                    MeshFilter mfPre = obj.transform.GetChild(i).GetComponent<MeshFilter>();
                    mf.sharedMesh = mfPre.sharedMesh;
                }
                else
                {
                    SkinnedMeshRenderer smrPre = obj.transform.GetChild(i).GetComponent<SkinnedMeshRenderer>();
                    foreach (Transform bone in smrPre.bones)
                    {
                        // Each source bone is looked up by name under smr's parent, so the bones
                        // array follows the source order. A name with no match adds nothing, which
                        // moves later bones down one index.
                        GetChildBone(smr.transform.parent, bone.name, actors);
                    }
                    smr.sharedMesh = smrPre.sharedMesh;
                    smr.sharedMesh.boneWeights = smrPre.sharedMesh.boneWeights;
                    smr.bones = actors.ToArray();
                    smr.localBounds = smrPre.localBounds;
                    // rootBone is taken directly from the source renderer, so it refers to a
                    // transform inside the cached model.
                    smr.rootBone = smrPre.rootBone;
                    // Keeps skinning and bounds updating while the renderer is off screen.
                    smr.updateWhenOffscreen = true;
                }
            }
            else if (obj.transform.GetChild(i).name.Equals(sceneResource.parentNode))
            {
                // This searches only one level below the parentNode child.
                int pCount = obj.transform.GetChild(i).childCount;
                for (int j = 0; j < pCount; j++)
                {
                    if (obj.transform.GetChild(i).GetChild(j).name.Equals(sceneResource.mesh))
                    {
                        if (mf != null)
                        {
                            MeshFilter mfPre = obj.transform.GetChild(i).GetChild(j).GetComponent<MeshFilter>();
                            mf.sharedMesh = mfPre.sharedMesh;
                        }
                        else
                        {
                            SkinnedMeshRenderer smrPre = obj.transform.GetChild(i).GetChild(j).GetComponent<SkinnedMeshRenderer>();
                            foreach (Transform bone in smrPre.bones)
                            {
                                GetChildBone(smr.transform.parent, bone.name, actors);
                            }
                            smr.sharedMesh = smrPre.sharedMesh;
                            smr.sharedMesh.boneWeights = smrPre.sharedMesh.boneWeights;
                            smr.bones = actors.ToArray();
                            smr.localBounds = smrPre.localBounds;
                            smr.rootBone = smrPre.rootBone;
                            smr.updateWhenOffscreen = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Searches depth first, descending into a child's subtree before checking the child itself,
    /// and stops the current level's loop after a match. For example, in Root &gt; Hips &gt; Spine,
    /// a search for "Spine" from Root recurses into Hips and adds Spine. The Root loop then
    /// continues, so transforms with the same name in other branches are added as well.
    /// </summary>
    void GetChildBone(Transform t, string boneName, List<Transform> boneList)
    {
        foreach (Transform child in t)
        {
            if (child.childCount > 0)
            {
                GetChildBone(child, boneName, boneList);
            }

            if (child.name.Equals(boneName))
            {
                boneList.Add(child);
                break;
            }
        }
    }
}
