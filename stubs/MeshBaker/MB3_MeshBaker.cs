// Stand-in for the MeshBaker plugin (DigitalOpus.MB.Core): bakes renderers into one object named "<name>-mesh-mesh".
using System.Collections.Generic;
using UnityEngine;

namespace DigitalOpus.MB.Core
{
    public enum MB_RenderType { meshRenderer, skinnedMeshRenderer }

    public class MB3_MeshCombiner
    {
        public MB_RenderType renderType;
    }

    public class MB3_MeshBaker : MonoBehaviour
    {
        public MB3_MeshCombiner meshCombiner = new MB3_MeshCombiner();
        private readonly List<GameObject> objsToMesh = new List<GameObject>();
        private bool disableRendererInSource;

        public bool AddDeleteGameObjects(GameObject[] gos, GameObject[] deleteGOs, bool disableRendererInSource)
        {
            if (gos != null)
                foreach (GameObject go in gos)
                    if (!objsToMesh.Contains(go))
                        objsToMesh.Add(go);
            if (deleteGOs != null)
                foreach (GameObject go in deleteGOs)
                    objsToMesh.Remove(go);
            this.disableRendererInSource = disableRendererInSource;
            return true;
        }

        /// <summary>
        /// Unlike MeshBaker, which bakes the sources' meshes into one combined mesh, this Apply
        /// builds no mesh. The new renderer only receives all the sources' materials, and each call
        /// creates a new holder object.
        /// </summary>
        public void Apply()
        {
            GameObject holder = new GameObject(name + "-mesh");
            holder.transform.position = transform.position;
            holder.transform.rotation = transform.rotation;
            GameObject combined = new GameObject(name + "-mesh-mesh");
            combined.transform.SetParent(holder.transform, false);
            Renderer result = meshCombiner.renderType == MB_RenderType.skinnedMeshRenderer
                ? combined.AddComponent<SkinnedMeshRenderer>() : combined.AddComponent<MeshRenderer>();
            List<Material> materials = new List<Material>();
            foreach (GameObject go in objsToMesh)
            {
                Renderer source = go ? go.GetComponent<Renderer>() : null;
                if (source == null)
                    continue;
                materials.AddRange(source.sharedMaterials);
                if (disableRendererInSource)
                    source.enabled = false;
            }
            result.sharedMaterials = materials.ToArray();
        }
    }
}
