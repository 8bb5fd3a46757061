/*
 * Holds inspector-filled data for SceneBuilder: lightmap texture names, their editor paths, and
 * the BundleConfig objects to apply.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundleBuilder : MonoBehaviour
{
    public List<string> m_LightmapsColor = new List<string>();
    public List<string> m_LightmapsColorEditorPath = new List<string>();
    public List<BundleConfig> m_BundleConfigs = new List<BundleConfig>();
}
