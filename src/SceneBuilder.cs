/*
 * BuildScene fills LightmapSettings from BundleBuilder's texture names and runs SetResource(true)
 * on every config. It then removes BundleBuilder and static-batches this object's hierarchy. With
 * no configs, only the removal and batching run.
 */
using UnityEngine;
using Horizon;

public class SceneBuilder : MonoBehaviour
{
    public void BuildScene()
    {
        BundleBuilder bundleBuilder = GetComponent<BundleBuilder>();
        if (((bundleBuilder.m_BundleConfigs != null) && (bundleBuilder.m_BundleConfigs.Count > 0)))
        {
            // Lightmaps must be set before the configs run, because they point renderers at
            // these lightmap slots.
            LightmapData[] lightmaps = new LightmapData[bundleBuilder.m_LightmapsColor.Count];
            for (int i = 0; i < bundleBuilder.m_LightmapsColor.Count; i++)
            {
                lightmaps[i] = new LightmapData();
                // Lightmap slot i gets the texture named at index i, cast to Texture2D.
                lightmaps[i].lightmapColor = (Texture2D)ResourceLoadManager.Get().GetTexture(bundleBuilder.m_LightmapsColor[i]);
            }
            LightmapSettings.lightmaps = lightmaps;
            foreach (BundleConfig config in bundleBuilder.m_BundleConfigs)
            {
                config.SetResource(true);
            }
        }

        // The BundleBuilder is removed whether or not any configs ran.
        Destroy(bundleBuilder);

        // Runs after SetResource, so the meshes and materials assigned above are in place when
        // they are combined.
        StaticBatchingUtility.Combine(gameObject);
    }
}
