/*
 * Maps resource-type and boss-type enums to asset path strings through two stateless static
 * methods.
 */
using UnityEngine;



public class PathTool  
{

    #region 资源相关的路径
    /// <summary>
    /// 获取优化过资源的根目录路径
    /// </summary>
    public static string GetPathByResType(Resource_Type_Enum type, string subPath = "")
    {
        // Stays empty for unmatched types, so only subPath is returned after the log message.
        string path = "";
        switch(type)
        {
            case Resource_Type_Enum.E_EnemyDestoryEffect:
                path = "Prefabs/Enemy/Enemydeadeffect";
                break;
            case Resource_Type_Enum.E_Drop1:
                path = "Prefabs/Dropout/Drop1";
                break;
            case Resource_Type_Enum.E_Drop2:
                path = "Prefabs/Dropout/Drop2";
                break;
            case Resource_Type_Enum.E_Drop3:
                path = "Prefabs/Dropout/Drop3";
                break;
            case Resource_Type_Enum.E_Drop4:
                path = "Prefabs/Dropout/Drop4";
                break;
            case Resource_Type_Enum.E_Coin:
                path = "Prefabs/Dropout/Coin";
                break;
            case Resource_Type_Enum.E_UIEffect:
                // Only this entry ends in a slash, so subPath names an item inside the folder:
                // subPath "Hit" gives "New/Effect/UI/Hit".
                path = "New/Effect/UI/";
                break;
            default:
                Debug.Log("GetPathByResType:" + type.ToString() + " is Null!");
                break;
        }
        return path + subPath;
    }
    /// <summary>
    /// 获取Boss的根目录路径
    /// </summary>
    public static string GetPathByBossType(Boss_Type_Enum bossType)
    {
        // Uses the enum's integer value: a boss value of 3 gives "New/Boss/Boss3".
        return "New/Boss/Boss" + (int)bossType;
    }
    #endregion
}
