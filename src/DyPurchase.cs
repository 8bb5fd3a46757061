/*
 * Maps rows of the dy_purchase table in the dynamic database, each with a count, price and gun_id.
 * LocalDataService only lists them all and updates one by id.
 */
using UnityEngine;

[Table(tableName = TableName.dy_purchase,
        database = DataBaseName.dynamicdb)]
public class DyPurchase
{

    [Column(columnName = "id",columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "count", columnType = ColumnType.INTEGER)]
    public int count { get; set; }

    [Column(columnName = "price", columnType = ColumnType.INTEGER)]
    public int price { get; set; }

    [Column(columnName = "gun_id", columnType = ColumnType.INTEGER)]
    public int gun_id { get; set; }
}
