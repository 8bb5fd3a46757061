/*
 * Maps static st_gun rows holding a gun's name, category, quality and combat figures.
 * LocalDataService reads them by id, lists them all, or filters on the gun and quality columns by
 * passing their names as strings. Renaming either column here therefore also means changing those
 * strings.
 */
using UnityEngine;

[Table(tableName = TableName.st_gun,
        database = DataBaseName.staticdb)]
public class StGun
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [Column(columnName = "index", columnType = ColumnType.INTEGER)]
    public int index { get; set; }

    /// <summary>
    /// gun is the integer category that GetStGunsByType filters on; gunType is a separate text
    /// column and is not derived from it.
    /// </summary>
    [Column(columnName = "gun", columnType = ColumnType.INTEGER)]
    public int gun { get; set; }

    [Column(columnName = "gunType", columnType = ColumnType.TEXT)]
    public string gunType { get; set; }


    /// <summary>
    /// GetStGunsByQuality and GetStGunsByTypeAndQuality match this integer; qualityType is text
    /// stored alongside it.
    /// </summary>
    [Column(columnName = "quality", columnType = ColumnType.INTEGER)]
    public int quality { get; set; }

    [Column(columnName = "qualityType", columnType = ColumnType.TEXT)]
    public string qualityType { get; set; }

    [Column(columnName = "rank", columnType = ColumnType.INTEGER)]
    public int rank { get; set; }

    /// <summary>
    /// The combat figures from attackdamage to range are floats stored as REAL, except bulletcount,
    /// which is an integer.
    /// </summary>
    [Column(columnName = "attackdamage", columnType = ColumnType.REAL)]
    public float attackdamage { get; set; }

    [Column(columnName = "hitrating", columnType = ColumnType.REAL)]
    public float hitrating { get; set; }

    [Column(columnName = "lethality", columnType = ColumnType.REAL)]
    public float lethality { get; set; }

    [Column(columnName = "criticalstrike", columnType = ColumnType.REAL)]
    public float criticalstrike { get; set; }

    [Column(columnName = "criticalstrikedamage", columnType = ColumnType.REAL)]
    public float criticalstrikedamage { get; set; }

    [Column(columnName = "bulletcount", columnType = ColumnType.INTEGER)]
    public int bulletcount { get; set; }

    [Column(columnName = "reloadtime", columnType = ColumnType.REAL)]
    public float reloadtime { get; set; }

    [Column(columnName = "stability", columnType = ColumnType.REAL)]
    public float stability { get; set; }

    [Column(columnName = "power", columnType = ColumnType.REAL)]
    public float power { get; set; }

    [Column(columnName = "attackspeed", columnType = ColumnType.REAL)]
    public float attackspeed { get; set; }

    [Column(columnName = "range", columnType = ColumnType.REAL)]
    public float range { get; set; }

    /// <summary>
    /// material is held as a single text value, which callers have to interpret themselves.
    /// </summary>
    [Column(columnName = "material", columnType = ColumnType.TEXT)]
    public string material { get; set; }

    [Column(columnName = "description", columnType = ColumnType.TEXT)]
    public string description { get; set; }

}
