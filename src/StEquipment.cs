/*
 * Maps static st_equipment rows, which LocalDataService.GetStEquipmentById looks up by primary
 * key. Several attributes come in pairs of a value and a text column: part with partType, quality
 * with qualityType, and property with propertyType.
 */
using UnityEngine;

[Table(tableName = TableName.st_equipment,
        database = DataBaseName.staticdb)]
public class StEquipment
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name_cn", columnType = ColumnType.TEXT)]
    public string name_cn { get; set; }

    [Column(columnName = "name_en", columnType = ColumnType.TEXT)]
    public string name_en { get; set; }

    [Column(columnName = "part", columnType = ColumnType.INTEGER)]
    public int part { get; set; }

    [Column(columnName = "partType", columnType = ColumnType.TEXT)]
    public string partType { get; set; }

    [Column(columnName = "quality", columnType = ColumnType.INTEGER)]
    public int quality { get; set; }

    [Column(columnName = "qualityType", columnType = ColumnType.TEXT)]
    public string qualityType { get; set; }

    [Column(columnName = "property", columnType = ColumnType.TEXT)]
    public string property { get; set; }

    [Column(columnName = "propertyType", columnType = ColumnType.TEXT)]
    public string propertyType { get; set; }

    /// <summary>
    /// roleId is kept as a plain integer, and this class does not resolve it to a role row.
    /// </summary>
    [Column(columnName = "roleId", columnType = ColumnType.INTEGER)]
    public int roleId { get; set; }
}
