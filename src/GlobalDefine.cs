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

public enum RendererType
{
    Nothing,
    MeshRenderer,
    SkinnedMeshRenderer,
    ParticleSystemRenderer
}

[System.Serializable]
public class ShaderProperty
{
    public ShaderPropertyType type;
    public string propertyName;
    public Color colorValue;
    public Vector4 vectorValue;
    public float floatValue;
    public string stringValue;
}

/// <summary>
/// Left and right are opposite signs: the code negates a direction to turn and multiplies by it.
/// </summary>
public enum Enemy_Direction
{
    enemy_dir_left = -1,
    enemy_dir_right = 1
}

public enum PlayerDirection
{
    left = -1,
    right = 1
}

public enum Boss_Direction_Enum
{
    Boss_Direction_Left = -1,
    none = 0,
    Boss_Direction_Right = 1
}

/// <summary>
/// Cast from the enemy number, so E_EnemyN is N.
/// </summary>
public enum Enemy_Type_Enum
{
    E_Enemy1 = 1, E_Enemy2, E_Enemy3, E_Enemy4, E_Enemy5, E_Enemy6, E_Enemy7, E_Enemy8, E_Enemy9, E_Enemy10,
    E_Enemy11, E_Enemy12, E_Enemy13, E_Enemy14, E_Enemy15, E_Enemy16, E_Enemy17, E_Enemy18, E_Enemy19
}

/// <summary>
/// Cast from the AI number in a placeholder's name; 2 is the one that needs a spawn point.
/// </summary>
public enum Enemy_Speical_AI
{
    Enemy_SpeicalAI_AIAction1 = 1,
    SkyJump = 2
}

public enum Enemy_Speical_AI_Type
{
    Enemy_SpeicalAI_AIType1 = 1, Enemy_SpeicalAI_AIType2, Enemy_SpeicalAI_AIType3, Enemy_SpeicalAI_AIType4,
    Enemy_SpeicalAI_AIType5, Enemy_SpeicalAI_AIType6, Enemy_SpeicalAI_AIType7, Enemy_SpeicalAI_AIType8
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
/// The HUD and pause menu test S_Runing while the level, pause and revive code set and test
/// S_Normal, so both name the one running state.
/// </summary>
public enum Game_State_Enum
{
    S_Normal = 0,
    S_Runing = S_Normal,
    S_Pause,
    S_Talking,
    S_Waiting,
    S_Revice,
    S_Over,
    S_RealOver,
    S_Win
}

public enum PLAY_MODE_ENUM
{
    play_mode_customs,
    play_mode_endless
}

public enum Difficulty_Type_Enum
{
    E_Normal,
    E_Hard,
    E_Hell
}

public enum DAMAGE_TYPE_ENUM
{
    damage_type_normal,
    damage_type_critical,
    damage_type_normal_critical,
    damage_type_skill
}

public enum FONT_TYPE_ENUM
{
    font_type_playerNormalDamageNumber,
    font_type_playerCriticalDamageNumber,
    font_type_playerSkillDamageNumber,
    font_type_playerTakeDamageNumber
}

public enum Buff_Type_Enum
{
    E_EnemyAttackRatio,
    E_EnemyHpRatio,
    E_EnemyDefenseRatio,
    E_Coin,
    E_Diamond,
    E_Sp
}

/// <summary>
/// The enums below are only cast from numbers (Enemy_Drop_Type parses st_enemy.type as one).
/// </summary>
public enum Enemy_Drop_Type
{
}

public enum Material_Quality_Enum
{
}

public enum Material_Prefix_Enum
{
}

public enum Material_Part_Enum
{
}

public enum Boss_Type_Enum
{
}

public enum Boss_Phase_Enum
{
}

public enum Boss_Action_Enum
{
    Idle,
    Patrol,
    Wait,
    Attack1,
    Attack2,
    Attack3,
    Attack4,
    Attack5,
    Die
}

public enum Boss_State_Enum
{
    Stage_Normal
}

public enum Enemy_GROUND_AI
{
    enemy_ground_normal,
    enemy_ground_idle,
    enemy_ground_patrol,
    enemy_ground_target,
    enemy_ground_attack,
    enemy_ground_turnAround,
    enemy_ground_jump,
    enemy_ground_wait,
    enemy_ground_hitandrun,
    enemy_ground_spawn,
    enemy_ground_speical,
    enemy_ground_dead
}

public enum Enemy_AIR_AI
{
    enemy_air_idle,
    enemy_air_patrol,
    enemy_air_target,
    enemy_air_attack,
    enemy_air_spawn,
    enemy_air_speical
}

public enum Enemy_AttackType_Enum
{
    enemy_attacktype_melee,
    enemy_attacktype_remote
}

public enum RoleState
{
    idle,
    jumping,
    reloading,
    skilling,
    stunning
}

public enum Resource_Type_Enum
{
    E_EnemyDestoryEffect,
    E_Drop1,
    E_Drop2,
    E_Drop3,
    E_Drop4,
    E_Coin,
    E_UIEffect
}

public enum JOYSTICK_TYPE_ENUM
{
    joystick_type_simple,
    joystick_type_follow
}

public enum UI_Button_State
{
    btn_state_out,
    btn_state_on
}

public enum UI_Joystick_State
{
    joystick_state_out,
    joystick_state_on
}

public enum UI_SimpleJoystick_State
{
    joystick_state_out,
    joystick_state_on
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
