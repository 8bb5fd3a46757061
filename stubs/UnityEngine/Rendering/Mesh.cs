// Stand-in for UnityEngine.Mesh, MeshFilter and BoneWeight: hold the mesh data set on them.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct BoneWeight
    {
    }

    public class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        public BoneWeight[] boneWeights = new BoneWeight[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = new Mesh { name = gameObject.name };
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }
}
