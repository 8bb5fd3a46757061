/*
 * Maps rows of the dy_material table in the dynamic database. id is the primary key, but
 * LocalDataService finds a row by its st_id column, and can insert, update or delete one.
 */
using UnityEngine;

[Table(tableName = TableName.dy_material,
        database = DataBaseName.dynamicdb)]
public class DyMaterial
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "num", columnType = ColumnType.INTEGER)]
    public int num { get; set; }

    [Column(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

}
