// Stand-in for UnityEngine.Mesh, MeshFilter and BoneWeight: hold the mesh data set on them.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
        public float weight0, weight1, weight2, weight3;
    }

    public class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        public BoneWeight[] boneWeights = new BoneWeight[0];
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) return;
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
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
