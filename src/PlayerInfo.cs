/*
 * Maps the playerinfo table of the dynamic database: currencies, daily sign-in and purchase flags,
 * sound settings, guide progress and a resolution string. LocalDataService reads only the row with
 * id 1 and writes the whole object back by id, so every field changed in memory is saved together
 * on the next update.
 */
using System;
using UnityEngine;

[Table( tableName = TableName.playerinfo,
        database = DataBaseName.dynamicdb)]
public class PlayerInfo
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "coin", columnType = ColumnType.INTEGER)]
    public int coin { get; set; }

    [Column(columnName = "diamond", columnType = ColumnType.INTEGER)]
    public int diamond { get; set; }

    [Column(columnName = "weaponpiece", columnType = ColumnType.INTEGER)]
    public int weaponpiece { get; set; }

    [Column(columnName = "character", columnType = ColumnType.INTEGER)]
    public int character { get; set; }

    /// <summary>
    /// Both day values are stored as plain integers, not as dates.
    /// </summary>
    [Column(columnName = "lastLoginDay", columnType = ColumnType.INTEGER)]
    public int lastLoginDay { get; set; }

    [Column(columnName = "signDay", columnType = ColumnType.INTEGER)]
    public int signDay { get; set; }

    /// <summary>
    /// 今日签到奖励是否领取
    /// </summary>
    [Column(columnName = "isSignUped", columnType = ColumnType.REAL )]
    public Boolean isSignUped { get; set; }

    /// <summary>
    /// music and sound are booleans declared with the REAL column type, like the other flags in
    /// this table.
    /// </summary>
    [Column(columnName = "music", columnType = ColumnType.REAL)]
    public Boolean music { get; set; }

    [Column(columnName = "sound", columnType = ColumnType.REAL)]
    public Boolean sound { get; set; }

    /// <summary>
    /// These are two separate integer step counters, so changing one leaves the other as it was.
    /// </summary>
    [Column(columnName = "gameguidestep", columnType = ColumnType.INTEGER)]
    public int gameguidestep { get; set; }

    [Column(columnName = "uiguidestep", columnType = ColumnType.INTEGER)]
    public int uiguidestep { get; set; }

    /// <summary>
    /// 今日礼包是否购买
    /// </summary>
    [Column(columnName = "dailypurchase", columnType = ColumnType.REAL)]
    public Boolean dailypurchase { get; set; }

    /// <summary>
    /// 首次双倍礼包是否领取
    /// </summary>
    [Column(columnName = "firstdoublepurchase", columnType = ColumnType.REAL)]
    public Boolean firstdoublepurchase { get; set; }

    /// <summary>
    /// 存储设备分辨率信息
    /// </summary>
    [Column(columnName = "resolution", columnType = ColumnType.TEXT)]
    public string resolution { get; set; }
}
