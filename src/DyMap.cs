/*
 * Maps rows of the dy_map table in the dynamic database, keyed by id, with a star count;
 * LocalDataService reads, inserts and updates them.
 */
using UnityEngine;

[Table(tableName = TableName.dy_map,
        database = DataBaseName.dynamicdb)]
public class DyMap
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    

    [Column(columnName = "star", columnType = ColumnType.INTEGER)]
    public int star { get; set; }
}
