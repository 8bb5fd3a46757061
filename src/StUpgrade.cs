/*
 * Maps static st_upgrade rows, each tied to an equipment value and a level.
 * LocalDataService.GetStUpgrade picks a single row by both values together rather than by id.
 */
using UnityEngine;

[Table(tableName = TableName.st_upgrade,
        database = DataBaseName.staticdb)]
public class StUpgrade
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// GetStUpgrade matches on equipment and level; id serves only as the primary key.
    /// </summary>
    [Column(columnName = "equipment", columnType = ColumnType.INTEGER)]
    public int equipment { get; set; }

    [Column(columnName = "level", columnType = ColumnType.INTEGER)]
    public int level { get; set; }

    /// <summary>
    /// Materials use ten separate integer columns, material91 through material100, so code that
    /// reads them must name each property in turn.
    /// </summary>
    [Column(columnName = "material91", columnType = ColumnType.INTEGER)]
    public int material91 { get; set; }

    [Column(columnName = "material92", columnType = ColumnType.INTEGER)]
    public int material92 { get; set; }

    [Column(columnName = "material93", columnType = ColumnType.INTEGER)]
    public int material93 { get; set; }

    [Column(columnName = "material94", columnType = ColumnType.INTEGER)]
    public int material94 { get; set; }

    [Column(columnName = "material95", columnType = ColumnType.INTEGER)]
    public int material95 { get; set; }

    [Column(columnName = "material96", columnType = ColumnType.INTEGER)]
    public int material96 { get; set; }

    [Column(columnName = "material97", columnType = ColumnType.INTEGER)]
    public int material97 { get; set; }

    [Column(columnName = "material98", columnType = ColumnType.INTEGER)]
    public int material98 { get; set; }

    [Column(columnName = "material99", columnType = ColumnType.INTEGER)]
    public int material99 { get; set; }

    [Column(columnName = "material100", columnType = ColumnType.INTEGER)]
    public int material100 { get; set; }

    [Column(columnName = "price", columnType = ColumnType.INTEGER)]
    public int price { get; set; }

}
