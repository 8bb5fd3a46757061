using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copying this struct copies only the List references, so copies share the same shader property
/// lists.
/// </summary>
[System.Serializable]
public struct BundleConfigResource
{
    public string fbxName;
    public string mesh;
    public string parentNode;
    public string material;
    public string shader;
    public List<ShaderProperty> shaderProperty;

    public string meshEditorPath;
    public string materialEditorPath;

    public bool isRendererEnable;
    public string trailMaterial;
    public string trailShader;
    public List<ShaderProperty> trailShaderProperty;
    public string trailMaterialEditorPath;
    public int lightmapIndex;
    public Vector4 lightmapScaleOffset;
    public bool castShadows;
    public bool receiveShadows;
}

public enum EditorAssetsLoadType
{
    /// <summary>
    /// Zero makes Resource the default for any unset field of this type.
    /// </summary>
    Resource = 0,
    AssetBundle,
}

public enum EntityType
{
    Nothing = 0,
    Car = 1,
    Character = 2,
    Map = 3,
    Fx = 4,
    Resource = 5,
    UI = 10,
    Popup = 11
}

public enum ShaderPropertyType
{
    Color,
    Vector,
    Float,
    Range,
    TexEnv
}
