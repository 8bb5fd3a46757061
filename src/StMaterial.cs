/*
 * Maps static st_material rows and also exposes three integer columns, quality, prefix and part,
 * as enum-typed properties that cast the stored number on each read. The casts do not check the
 * range, so a number with no matching member comes back as an unnamed enum value. Each enum
 * property has an empty setter, so assignments to it are dropped; change the integer column
 * instead.
 */
using UnityEngine;

[Table(tableName = TableName.st_material,
        database = DataBaseName.staticdb)]
public class StMaterial
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [Column(columnName = "quality", columnType = ColumnType.INTEGER)]
    public int quality { get; set; }

    public Material_Quality_Enum materialQuality
    {
        get { return (Material_Quality_Enum)quality; }
        set { }
    }

    [Column(columnName = "qualityType", columnType = ColumnType.TEXT)]
    public string qualityType { get; set; }

    [Column(columnName = "prefix", columnType = ColumnType.INTEGER)]
    public int prefix { get; set; }

    public Material_Prefix_Enum materialPrefix
    {
        get { return (Material_Prefix_Enum)prefix; }
        set { }
    }

    [Column(columnName = "part", columnType = ColumnType.INTEGER)]
    public int part { get; set; }

    public Material_Part_Enum materialPart
    {
        get { return (Material_Part_Enum)part; }
        set { }
    }

    [Column(columnName = "partType", columnType = ColumnType.TEXT)]
    public string partType { get; set; }

    [Column(columnName = "description", columnType = ColumnType.TEXT)]
    public string description { get; set; }
}
