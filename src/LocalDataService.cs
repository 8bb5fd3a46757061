/*
 * Gives the rest of the game one static entry point to the local tables. Each method forwards to a
 * single LocalDataDAO call, passing a row type plus a primary key, one or two column-name/value
 * pairs, or the object to write. Reads of static (St) and dynamic (Dy) tables use the same generic
 * DAO methods, told apart only by the type argument. Writes wrap the single object in a
 * one-element array, because the DAO's insert, update and delete calls take arrays. Some results
 * are copied into a new List, while others are returned as the DAO's array.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but keeps no fields, and every member is static, so callers use the
/// class name and need no instance in a scene.
/// </summary>
public class LocalDataService : MonoBehaviour
{
    public static PlayerInfo GetPlayerInfo()
    {
       
        // Only the row with primary key 1 is read here, so no other PlayerInfo row can be reached
        // through this class.
        return LocalDataDAO.GetObjectInfoById<PlayerInfo>(1);
    }
    public static void UpdatePlayerInfo(PlayerInfo playerInfo)
    {
        // The record is wrapped in a one-element array for the array-based update and matched on
        // playerInfo.id, so pass back the object from GetPlayerInfo with its id still 1.
        LocalDataDAO.UpdateObjectsById(new PlayerInfo[] { playerInfo });
    }

    //--------------------武器---------------------
    /// <summary>
    /// 调取单个静态武器
    /// </summary>
    public static StGun GetStGunById(int id)
    {

        return LocalDataDAO.GetObjectInfoById<StGun>(id);
    }
    public static List<StGun> GetStGunsByType(int type)
    {
        
        // "gun" is the StGun column to filter on, matching StGun.gun. The returned array is copied
        // into a new List that callers can add to or remove from without touching the array.
        return new List<StGun>(LocalDataDAO.GetObjectInfosByFieldName<StGun>("gun", type));
    }
    public static List<StGun> GetStGunsByQuality(int quality)
    {

        return new List<StGun>(LocalDataDAO.GetObjectInfosByFieldName<StGun>("quality", quality));
    }
    public static List<StGun> GetStGunsByTypeAndQuality(int type,int quality)
    {
       
        // Passes two column/value pairs in one call: gun paired with type, then quality paired
        // with quality. For example, type 2 and quality 3 sends ("gun", 2, "quality", 3).
        return new List<StGun>(LocalDataDAO.GetObjectInfosByFieldNames<StGun>("gun", type,"quality",quality));
    }

    public static StGun[] GetAllStGuns()
    {

        return LocalDataDAO.GetAllObjects<StGun>();
    }

    public static DyGun[] GetAllDyGuns()
    {

        return LocalDataDAO.GetAllObjects<DyGun>();
    }
    /// <summary>
    /// 调取单个动态武器
    /// </summary>
    public static DyGun GetDyGunById(int id)
    {

        return LocalDataDAO.GetObjectInfoById<DyGun>(id);
    }
    public static DyGun GetLastDyGun()
    {
        
        // No key is given, so which row counts as last is decided by the DAO's GetLastDyGun; this
        // wrapper adds nothing to it.
        return LocalDataDAO.GetLastDyGun<DyGun>();
    }
    public static void UpdateDyGun(DyGun dyGun)
    {
        LocalDataDAO.UpdateObjectsById(new DyGun[] { dyGun });
    }
    public static void InsertDyGun(DyGun dyGun)
    {
        // The one gun is wrapped in an array for the DAO's array-based insert; the object's id is
        // passed on as the caller set it.
        LocalDataDAO.InsertObjects(new DyGun[] { dyGun });
    }

    //--------------------角色---------------------
    /// <summary>
    /// 调取单个静态角色
    /// </summary>
    public static StRole GetStRoleByStId(int id)
    {
        // Looks up StRole by its primary key id through the same generic call as the other
        // GetSt...ById methods.
        return LocalDataDAO.GetObjectInfoById<StRole>(id);
        
    }

    public static StRole[] GetAllStRoles()
    {
        return LocalDataDAO.GetAllObjects<StRole>();

    }

    /// <summary>
    /// 调取单个动态角色
    /// </summary>
    public static DyRole GetDyRoleByStId(int stId)
    {
        // Uses a DAO method made for DyRole instead of the generic by-id lookup, passing stId
        // straight through.
        return LocalDataDAO.GetDyRoleByStId<DyRole>(stId);

    }

    public static DyRole[] GetAllDyRoles()
    {
       
        return LocalDataDAO.GetAllObjects<DyRole>();
    }
    public static void UpdateDyRole(DyRole dyRole)
    {

        // Roles can only be read and updated through this class; it has no insert or delete
        // wrapper for DyRole.
        LocalDataDAO.UpdateObjectsById(new DyRole[] { dyRole });
    }



    //--------------------地图---------------------
    /// <summary>
    /// 调取单个静态地图
    /// </summary>
    public static StMap GetStMapById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StMap>(id);

    }

    public static StMap[] GetAllStMaps()
    {
        return LocalDataDAO.GetAllObjects<StMap>();

    }


    public static DyMap[] GetAllDyMaps()
    {
       
        return LocalDataDAO.GetAllObjects<DyMap>();
    }
    /// <summary>
    /// 调取单个动态地图
    /// </summary>
    public static DyMap GetDyMapById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<DyMap>(id);
        
    }
    public static DyMap[] GetDyMapsByChapterId(int chapterId)
    {
        // DyMap has no chapterId column of its own (StMap does), so the whole chapter filter is
        // left to this DAO method.
        return LocalDataDAO.GetDyMapsByChapterId<DyMap>(chapterId);

    }
    public static DyMap GetLastDyMap()
    {

        return LocalDataDAO.GetLastDyMap<DyMap>();
    }
    public static void UpdateDyMap(DyMap dyMap)
    {
        LocalDataDAO.UpdateObjectsById(new DyMap[] { dyMap });
    }
    public static void InsertDyMap(DyMap dyMap)
    {
        LocalDataDAO.InsertObjects(new DyMap[] { dyMap });
    }
    //--------------------章节宝箱---------------------
    /// <summary>
    /// 获取静态的章节宝箱
    /// </summary>
    public static StChapterReward GetStChapterRewardById(int id)
    {

        return LocalDataDAO.GetObjectInfoById<StChapterReward>(id);
    }
    /// <summary>
    /// 获取动态的章节宝箱
    /// </summary>
    public static DyChapterReward GetDyChapterRewardById(int id)
    {

        return LocalDataDAO.GetObjectInfoById<DyChapterReward>(id);
    }
    /// <summary>
    /// 更新动态的章节宝箱数据
    /// </summary>
    public static void UpdateDyChapterReward(DyChapterReward dyChapterReward)
    {
        // The type argument is written out here, while the other update wrappers let it be
        // inferred from the array; both forms call the same generic method.
        LocalDataDAO.UpdateObjectsById<DyChapterReward>(new DyChapterReward[] { dyChapterReward });
    }
    //--------------------静态强化数据---------------------
    public static StUpgrade GetStUpgrade(int equipmentId,int level)
    {
        
        // Selects one StUpgrade by two values that correspond to its equipment and level columns,
        // and returns a single object rather than an array.
        return LocalDataDAO.GetStUpgrade<StUpgrade>(equipmentId, level);
    }
    //装备--------------------装备---------------------
    public static StEquipment GetStEquipmentById(int id)
    {
       
        return LocalDataDAO.GetObjectInfoById<StEquipment>(id);
    }
    //材料--------------------材料---------------------
    public static StMaterial GetStMaterialById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StMaterial>(id);
    }
    public static DyMaterial GetDyMaterialByStId(int id)
    {
        // Finds the material by its st_id column rather than by primary key; the string must match
        // the column name declared on DyMaterial.st_id.
        return LocalDataDAO.GetObjectInfoByFieldName<DyMaterial>("st_id",id);
    }

    public static DyMaterial[] GetAllDyMaterials()
    {
        return LocalDataDAO.GetAllObjects<DyMaterial>();
    }
    /// <summary>
    /// 返回所有武器材料
    /// </summary>
    public static List<DyMaterial> GetWeaponDyMaterials()
    {
        // The weapon filter is applied inside the DAO, and the array it returns is copied into a
        // new List.
        return new List<DyMaterial>(LocalDataDAO.GetWeaponDyMaterials<DyMaterial>());
    }

    /// <summary>
    /// 返回某部分的材料
    /// </summary>
    public static List<StMaterial> GetStMaterialByPart(int Part)
    {
        // Part is passed through as an int; StMaterial exposes the same stored value as
        // materialPart by casting it to Material_Part_Enum.
        return new List<StMaterial>(LocalDataDAO.GetStMaterialByPart<StMaterial>(Part));
    }

    public static void UpdateDyMaterial(DyMaterial dyMaterial)
    {
        LocalDataDAO.UpdateObjectsById(new DyMaterial[] { dyMaterial });
    }
    public static void InsertDyMaterial(DyMaterial dyMaterial)
    {
        LocalDataDAO.InsertObjects(new DyMaterial[] { dyMaterial });
    }
    public static void DeleteDyMaterial(DyMaterial dyMaterial)
    {
        // Materials and exp cards are the only types this class can delete, and both go through
        // DeleteObjectsById with a one-element array.
        LocalDataDAO.DeleteObjectsById(new DyMaterial[] { dyMaterial });
    }
    //商店
    public static DyPurchase[] GetAllDyPurchases()
    {
        // Purchases are only listed and updated through this class; it offers no insert.
        return LocalDataDAO.GetAllObjects<DyPurchase>();
    }
    public static void UpdateDyPurchase(DyPurchase dyPurchase)
    {
        LocalDataDAO.UpdateObjectsById(new DyPurchase[] { dyPurchase });
    }
    //--------------------敌人---------------------
    public static StEnemy GetStEnemy(int id)
    {
        // Named without ById, but this is the same primary-key lookup as the other static getters.
        return LocalDataDAO.GetObjectInfoById<StEnemy>(id);
    }

    //--------------------经验卡-------------------
    public static StExpCard GetStExpCardById(int id)
    {

        return LocalDataDAO.GetObjectInfoById<StExpCard>(id);
    }

    

    public static DyExpCard GetDyExpCardByStId(int id)
    {

        // Like materials, dynamic exp cards are found by their st_id column rather than by id.
        return LocalDataDAO.GetObjectInfoByFieldName<DyExpCard>("st_id",id);
    }

    public static DyExpCard[] GetAllDyExpCards()
    {
        return LocalDataDAO.GetAllObjects<DyExpCard>();
    }

    public static void InsertDyExpCar(DyExpCard dyExpCard)
    {
        
        LocalDataDAO.InsertObjects(new DyExpCard[] { dyExpCard });

    }
    public static void UpdateDyExpCard(DyExpCard dyExpCard)
    {
        LocalDataDAO.UpdateObjectsById(new DyExpCard[] { dyExpCard });
    }
    public static void DeleteDyExpCard(DyExpCard dyExpCard)
    {
        LocalDataDAO.DeleteObjectsById(new DyExpCard[] { dyExpCard });
    }

    //--------------------对话-------------------
    public static List<StTalking> GetStTalkingsByMapIdAndPosition(int mapId, int position)
    {
        // mapId and position are sent as two column/value pairs, and the matching rows are copied
        // into a List.
        return new List<StTalking>(LocalDataDAO.GetObjectInfosByFieldNames<StTalking>
            ("mapId", mapId, "position", position));
    }

    public static List<StTalking> GetStTalkingsByMapIds(int from, int to)
    {
        // from and to are passed on unchanged; the DAO decides how the range is applied.
        return new List<StTalking>(LocalDataDAO.GetStTalkingsByMapIds<StTalking>(from, to));
    }

    public static DyTalking GetDyTalkingByStId(int st_id)
    {
        // Dynamic talking rows are matched on the st_id column, the same pattern used for
        // materials and exp cards.
        return LocalDataDAO.GetObjectInfoByFieldName<DyTalking>("st_id", st_id);
    }

    public static void UpdateDyTalking(DyTalking dyTalking)
    {
        LocalDataDAO.UpdateObjectsById(new DyTalking[] { dyTalking });
    }

    public static void InsertDyTalking(DyTalking dyTalking)
    {
        LocalDataDAO.InsertObjects(new DyTalking[] { dyTalking });
    }

    //--------------------子弹-------------------
    public static DyBullet GetDyBulletById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<DyBullet>(id);
    }

    public static List<DyBullet> GetAllDyBullets()
    {
        // Unlike the other GetAll methods, which return the DAO's array, bullets are copied into a
        // new List.
        return new List<DyBullet>(LocalDataDAO.GetAllObjects<DyBullet>());
    }

    public static void UpdateDyBullet(DyBullet dyBullet)
    {
        LocalDataDAO.UpdateObjectsById(new DyBullet[] { dyBullet });
    }

    public static void InsertDyBullet(DyBullet dyBullet)
    {
        LocalDataDAO.InsertObjects(new DyBullet[] { dyBullet });
    }
}
