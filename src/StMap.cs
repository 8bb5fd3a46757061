/*
 * Maps static st_map rows: chapter, enemy scaling ratios, boss and turret stats, mission text, six
 * drop strings, coin and fightpoint rewards, and star conditions. LocalDataService reads them by
 * id or lists them all. gameType is not a column: it parses the stored type string into a
 * Game_Type_Enum on every read and ignores writes, so type is the only place the game mode is
 * kept.
 */
using System;
using UnityEngine;

[Table(tableName = TableName.st_map,
        database = DataBaseName.staticdb)]
public class StMap
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// DyMap has no chapterId, so only static maps carry the chapter grouping.
    /// </summary>
    [Column(columnName = "chapterId", columnType = ColumnType.INTEGER)]
    public int chapterId { get; set; }

    [Column(columnName = "chapterName_cn", columnType = ColumnType.TEXT)]
    public string chapterName_cn { get; set; }

    [Column(columnName = "enemyType", columnType = ColumnType.TEXT)]
    public string enemyType { get; set; }

    /// <summary>
    /// The three enemy ratios are floats stored as REAL, while boss and turret attack and hp are
    /// integers.
    /// </summary>
    [Column(columnName = "enemyAttackRatio", columnType = ColumnType.REAL)]
    public float enemyAttackRatio { get; set; }

    [Column(columnName = "enemyHpRatio", columnType = ColumnType.REAL)]
    public float enemyHpRatio { get; set; }

    [Column(columnName = "enemyDefenseRatio", columnType = ColumnType.REAL)]
    public float enemyDefenseRatio { get; set; }

    [Column(columnName = "bossID", columnType = ColumnType.INTEGER)]
    public int bossID { get; set; }

    [Column(columnName = "bossAttack", columnType = ColumnType.INTEGER)]
    public int bossAttack { get; set; }

    [Column(columnName = "bossHp", columnType = ColumnType.INTEGER)]
    public int bossHp { get; set; }

    [Column(columnName = "bossName_cn", columnType = ColumnType.TEXT)]
    public string bossName_cn { get; set; }

    [Column(columnName = "turretAttack", columnType = ColumnType.INTEGER)]
    public int turretAttack { get; set; }

    [Column(columnName = "turretHp", columnType = ColumnType.INTEGER)]
    public int turretHp { get; set; }

    [Column(columnName = "target_cn", columnType = ColumnType.TEXT)]
    public string target_cn { get; set; }

    [Column(columnName = "mission", columnType = ColumnType.TEXT)]
    public string mission { get; set; }

    [Column(columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    public Game_Type_Enum gameType
    {
        get
        {
            // Enum.Parse here is case-sensitive and also accepts numeric text. It throws
            // ArgumentNullException when type is null and ArgumentException when type names no
            // member. The result is parsed again on every read rather than cached.
            return (Game_Type_Enum)Enum.Parse(typeof(Game_Type_Enum), type);
        }
        // The setter discards its value, so assigning gameType changes nothing; set type instead.
        set
        {

        }
    }



    [Column(columnName = "drop1", columnType = ColumnType.TEXT)]
    public string drop1 { get; set; }

    [Column(columnName = "drop2", columnType = ColumnType.TEXT)]
    public string drop2 { get; set; }

    [Column(columnName = "drop3", columnType = ColumnType.TEXT)]
    public string drop3 { get; set; }

    [Column(columnName = "drop4", columnType = ColumnType.TEXT)]
    public string drop4 { get; set; }

    [Column(columnName = "drop5", columnType = ColumnType.TEXT)]
    public string drop5 { get; set; }

    [Column(columnName = "drop6", columnType = ColumnType.TEXT)]
    public string drop6 { get; set; }

    [Column(columnName = "coin", columnType = ColumnType.INTEGER)]
    public int coin { get; set; }

    [Column(columnName = "fightpoint", columnType = ColumnType.INTEGER)]
    public int fightpoint { get; set; }

    /// <summary>
    /// star1 is text while star2 and star3 are integers, so the three star fields need different
    /// handling when read.
    /// </summary>
    [Column(columnName = "star1", columnType = ColumnType.TEXT)]
    public string star1 { get; set; }

    [Column(columnName = "star2", columnType = ColumnType.INTEGER)]
    public int star2 { get; set; }

    [Column(columnName = "star3", columnType = ColumnType.INTEGER)]
    public int star3 { get; set; }


}
