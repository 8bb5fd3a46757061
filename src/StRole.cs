/*
 * Maps static st_role rows: a name, quality, info and talent text, three pairs of skill id and
 * skill name, and a price. LocalDataService lists them all or reads one by primary key in
 * GetStRoleByStId.
 */
using UnityEngine;

[Table(tableName = TableName.st_role,
        database = DataBaseName.staticdb)]
public class StRole
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [Column(columnName = "quality", columnType = ColumnType.INTEGER)]
    public int quality { get; set; }

    [Column(columnName = "info", columnType = ColumnType.TEXT)]
    public string info { get; set; }

    [Column(columnName = "talent", columnType = ColumnType.TEXT)]
    public string talent { get; set; }

    /// <summary>
    /// Each of the three skills is stored as an integer id column beside a text name column; these
    /// are separate columns, not a list.
    /// </summary>
    [Column(columnName = "skill1id", columnType = ColumnType.INTEGER)]
    public int skill1id { get; set; }

    [Column(columnName = "skill1name", columnType = ColumnType.TEXT)]
    public string skill1name { get; set; }

    [Column(columnName = "skill2id", columnType = ColumnType.INTEGER)]
    public int skill2id { get; set; }

    [Column(columnName = "skill2name", columnType = ColumnType.TEXT)]
    public string skill2name { get; set; }

    [Column(columnName = "skill3id", columnType = ColumnType.INTEGER)]
    public int skill3id { get; set; }

    [Column(columnName = "skill3name", columnType = ColumnType.TEXT)]
    public string skill3name { get; set; }

    [Column(columnName = "price", columnType = ColumnType.INTEGER)]
    public int price { get; set; }
}
