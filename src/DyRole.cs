/*
 * Maps rows of the dy_role table in the dynamic database, each holding a level, combat stats and
 * the ids of equipped guns and items. LocalDataService fetches a row by a stId value, lists all
 * rows, and updates a whole row by id. It offers no insert or delete for this table, so roles are
 * only read and changed through it.
 */
using System;
using UnityEngine;

[Table(tableName = TableName.dy_role,
        database = DataBaseName.dynamicdb)]
public class DyRole
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// This is the value passed to LocalDataService.GetDyRoleByStId; updates go through
    /// UpdateObjectsById with the primary key id instead.
    /// </summary>
    [Column(columnName = "st_id", columnType = ColumnType.INTEGER )]
    public int st_id { get; set; }

    [Column(columnName = "unlock", columnType = ColumnType.REAL)]
    public Boolean unlock { get; set; }

    [Column(columnName = "level", columnType = ColumnType.INTEGER)]
    public int level { get; set; }

    [Column(columnName = "exp", columnType = ColumnType.INTEGER)]
    public int exp { get; set; }

    [Column(columnName = "hp", columnType = ColumnType.INTEGER)]
    public int hp { get; set; }

    /// <summary>
    /// def and evd are floats stored as REAL, while hp and bullet are integers.
    /// </summary>
    [Column(columnName = "def", columnType = ColumnType.REAL)]
    public float def { get; set; }

    [Column(columnName = "evd", columnType = ColumnType.REAL)]
    public float evd { get; set; }

    [Column(columnName = "bullet", columnType = ColumnType.INTEGER)]
    public int bullet { get; set; }

    [Column(columnName = "fightpoint", columnType = ColumnType.INTEGER)]
    public int fightpoint { get; set; }

    [Column(columnName = "primarygun_id", columnType = ColumnType.INTEGER)]
    public int primarygun_id { get; set; }

    [Column(columnName = "assistantgun_id", columnType = ColumnType.INTEGER)]
    public int assistantgun_id { get; set; }

    /// <summary>
    /// Equipment uses six separate integer columns, equipment1 through equipment6, each holding one
    /// value rather than a list.
    /// </summary>
    [Column(columnName = "equipment1", columnType = ColumnType.INTEGER)]
    public int equipment1 { get; set; }

    [Column(columnName = "equipment2", columnType = ColumnType.INTEGER)]
    public int equipment2 { get; set; }

    [Column(columnName = "equipment3", columnType = ColumnType.INTEGER)]
    public int equipment3 { get; set; }

    [Column(columnName = "equipment4", columnType = ColumnType.INTEGER)]
    public int equipment4 { get; set; }

    [Column(columnName = "equipment5", columnType = ColumnType.INTEGER)]
    public int equipment5 { get; set; }

    [Column(columnName = "equipment6", columnType = ColumnType.INTEGER)]
    public int equipment6 { get; set; }
}
