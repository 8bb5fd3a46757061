// Stand-in for UnityEngine.Renderer and its kinds (mesh, skinned, particle, trail): hold materials and settings; nothing is drawn.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum MotionVectorGenerationMode { Object, ForceNoMotion }

    namespace Rendering
    {
        public enum ShadowCastingMode { Off, On }
        public enum LightProbeUsage { Off, BlendProbes }
        public enum ReflectionProbeUsage { Off, BlendProbes }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// This is a public field, so reading it returns the renderer's own array, and writing an
        /// entry changes the renderer. Unity's property returns a fresh copy on every read.
        /// </summary>
        public Material[] sharedMaterials = new Material[0];
        bool instanced;
        MaterialPropertyBlock block;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;
        public LightProbeUsage lightProbeUsage = LightProbeUsage.BlendProbes;
        public ReflectionProbeUsage reflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
        public MotionVectorGenerationMode motionVectorGenerationMode = MotionVectorGenerationMode.Object;
        public bool allowOcclusionWhenDynamic = true;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        // As in Unity, reading `material(s)` gives this renderer its own copies of the shared materials.
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    for (int i = 0; i < sharedMaterials.Length; i++)
                        if (sharedMaterials[i] != null) sharedMaterials[i] = new Material(sharedMaterials[i]) { name = sharedMaterials[i].name + " (Instance)" };
                }
                return (Material[])sharedMaterials.Clone();
            }
            // This keeps the very array passed in, so later changes to that array reach the
            // renderer. Unity copies it when the property is set.
            set { sharedMaterials = value ?? new Material[0]; instanced = true; }
        }
        public Material material
        {
            get
            {
                if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
                return materials[0];
            }
            set { sharedMaterial = value; instanced = true; }
        }
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = new MaterialPropertyBlock();
            if (properties != null) block.props = new System.Collections.Generic.Dictionary<string, object>(properties.props);
        }
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.props.Clear();
            if (block != null) foreach (var kv in block.props) dest.props[kv.Key] = kv.Value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Bounds localBounds;
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
        public bool updateWhenOffscreen;
        public bool skinnedMotionVectors = true;
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh;
        public Material trailMaterial;
    }

    public class TrailRenderer : Renderer
    {
    }
}
