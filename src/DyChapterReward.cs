/*
 * Maps rows of the dy_chapterreward table in the dynamic database to objects that LocalDataService
 * reads by id and updates whole.
 */
using System;
using UnityEngine;

[Table(tableName = TableName.dy_chapterreward,
        database = DataBaseName.dynamicdb)]
public class DyChapterReward
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "gain", columnType = ColumnType.REAL)]
    public Boolean gain { get; set; }
}
