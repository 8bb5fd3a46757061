/*
 * Maps rows of the dy_gun table in the dynamic database, keyed by id, to objects. LocalDataService
 * lists them, reads one by id, fetches the last one, inserts and updates them.
 */
using UnityEngine;

[Table(tableName = TableName.dy_gun,
        database = DataBaseName.dynamicdb)]
public class DyGun
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "stgun_id", columnType = ColumnType.INTEGER)]
    public int stgun_id { get; set; }

    [Column(columnName = "level", columnType = ColumnType.INTEGER)]
    public int level { get; set; }

    [Column(columnName = "exp", columnType = ColumnType.INTEGER)]
    public int exp { get; set; }
}
