/*
 * Maps static st_chapterreward rows that LocalDataService reads by id. The reward type, id and
 * count are all held as text, so rewardid and rewardcount must be converted before they are used
 * as numbers.
 */
using UnityEngine;

[Table(tableName = TableName.st_chapterreward,
        database = DataBaseName.staticdb)]
public class StChapterReward
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "rewardtype", columnType = ColumnType.TEXT)]
    public string rewardtype { get; set; }

    [Column(columnName = "rewardid", columnType = ColumnType.TEXT)]
    public string rewardid { get; set; }

    [Column(columnName = "rewardcount", columnType = ColumnType.TEXT)]
    public string rewardcount { get; set; }
}
