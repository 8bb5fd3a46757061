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

[System.Serializable]
public class ShaderProperty
{
    public string propertyName;
    public ShaderPropertyType type;
    public Color colorValue;
    public Vector4 vectorValue;
    public float floatValue;
    public string stringValue;
}

public enum DataBaseName
{
    staticdb,
    dynamicdb
}

/// <summary>
/// Each member's name is its SQL table name.
/// </summary>
public enum TableName
{
    playerinfo,
    dy_role,
    dy_gun,
    dy_map,
    dy_material,
    dy_purchase,
    dy_chapterreward,
    dy_expcard,
    dy_talking,
    dy_bullet,
    st_gun,
    st_map,
    st_role,
    st_material,
    st_equipment,
    st_upgrade,
    st_chapterreward,
    st_enemy,
    st_expcard,
    st_talking
}

public enum ColumnType
{
    INTEGER,
    REAL,
    TEXT
}

/// <summary>
/// Parsed by name from st_map.type.
/// </summary>
public enum Game_Type_Enum
{
    Normal,
    ForceMoving,
    Vertical,
    VerticalBoss
}

/// <summary>
/// Parsed from st_enemy.type.
/// </summary>
public enum Enemy_Drop_Type
{
    E_None = 0,
    E_Normal = 1
}

public enum Material_Quality_Enum
{
    E_Normal = 1,
    E_Good = 2,
    E_Excellent = 3,
    E_Rare = 4
}

public enum Material_Prefix_Enum
{
    E_Tier1 = 1,
    E_Tier2 = 2,
    E_Tier3 = 3
}

public enum Material_Part_Enum
{
    E_Equipment = 0,
    E_Barrel = 1,
    E_Stock = 2,
    E_Scope = 3,
    E_Magazine = 4,
    E_Trigger = 5
}
