/*
 * Row classes for a game's static and dynamic databases: each Table attribute names a table and
 * its database, and each Column attribute names the column a property maps to and declares that
 * column's type. Static-database classes hold fixed definitions such as enemy stats, experience
 * cards and dialogue lines. Dynamic-database classes keep a row id and per-row state such as an
 * st_id, a count or a shown flag.
 */
using System;


/// <summary>
/// One enemy definition: hp and build are whole numbers, and the combat and movement values are
/// floats.
/// </summary>
[Table(tableName = TableName.st_enemy, database = DataBaseName.staticdb)]
public class StEnemy
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }
    [Column(columnName = "attackdamage", columnType = ColumnType.REAL)]
    public float attackdamage { get; set; }
    [Column(columnName = "hp", columnType = ColumnType.INTEGER)]
    public int hp { get; set; }
    [Column(columnName = "defense", columnType = ColumnType.REAL)]
    public float defense { get; set; }
    [Column(columnName = "dodge", columnType = ColumnType.REAL)]
    public float dodge { get; set; }
    [Column(columnName = "attackspeed", columnType = ColumnType.REAL)]
    public float attackspeed { get; set; }
    [Column(columnName = "movementspeed", columnType = ColumnType.REAL)]
    public float movementspeed { get; set; }
    /// <summary>
    /// The warning range is stored as two separate distances, one for each axis, rather than as a
    /// single radius.
    /// </summary>
    [Column(columnName = "warningdistanceX", columnType = ColumnType.REAL)]
    public float warningdistanceX { get; set; }
    [Column(columnName = "warningdistanceY", columnType = ColumnType.REAL)]
    public float warningdistanceY { get; set; }
    [Column(columnName = "attackdistance", columnType = ColumnType.REAL)]
    public float attackdistance { get; set; }
    [Column(columnName = "deadtime", columnType = ColumnType.REAL)]
    public float deadtime { get; set; }
    [Column(columnName = "build", columnType = ColumnType.INTEGER)]
    public int build { get; set; }
    [Column(columnName = "type", columnType = ColumnType.INTEGER)]
    public string type { get; set; }
    /// <summary>
    /// Worked out from type on every read and never cached. Enum.Parse is case-sensitive here and
    /// accepts either a member name or a numeric string, so a string such as "3" parses even if no
    /// member has that value. It throws ArgumentNullException when type is null, and
    /// ArgumentException when the text is empty or names no member.
    /// </summary>
    public Enemy_Drop_Type enemyDropType
    {
        get
        {
            return (Enemy_Drop_Type)Enum.Parse(typeof(Enemy_Drop_Type), type);
        }
        set
        {
        }
    }
}

/// <summary>
/// A fixed experience-card definition keyed by id, holding its name, quality, experience amount and
/// price.
/// </summary>
[Table(tableName = TableName.st_expcard, database = DataBaseName.staticdb)]
public class StExpCard
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }
    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }
    [Column(columnName = "quality", columnType = ColumnType.INTEGER)]
    public int quality { get; set; }
    [Column(columnName = "exp", columnType = ColumnType.INTEGER)]
    public int exp { get; set; }
    [Column(columnName = "price", columnType = ColumnType.INTEGER)]
    public int price { get; set; }
}

/// <summary>
/// A dynamic row holding its own id, an st_id column and a count.
/// </summary>
[Table(tableName = TableName.dy_expcard, database = DataBaseName.dynamicdb)]
public class DyExpCard
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }
    [Column(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }
    [Column(columnName = "count", columnType = ColumnType.INTEGER)]
    public int count { get; set; }
}

/// <summary>
/// One dialogue entry linked to a map by mapId, holding an icon, a name and its text in content.
/// </summary>
[Table(tableName = TableName.st_talking, database = DataBaseName.staticdb)]
public class StTalking
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }
    [Column(columnName = "mapId", columnType = ColumnType.INTEGER)]
    public int mapId { get; set; }
    [Column(columnName = "position", columnType = ColumnType.TEXT)]
    public int position { get; set; }
    [Column(columnName = "icon", columnType = ColumnType.TEXT)]
    public string icon { get; set; }
    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }
    [Column(columnName = "content", columnType = ColumnType.TEXT)]
    public string content { get; set; }
}


[Table(tableName = TableName.dy_talking, database = DataBaseName.dynamicdb)]
public class DyTalking
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }
    [Column(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }
    [Column(columnName = "shown", columnType = ColumnType.REAL)]
    public bool shown { get; set; }
}

/// <summary>
/// A dynamic row with only an id and a count, and no st_id column.
/// </summary>
[Table(tableName = TableName.dy_bullet, database = DataBaseName.dynamicdb)]
public class DyBullet
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }
    [Column(columnName = "count", columnType = ColumnType.INTEGER)]
    public int count { get; set; }
}
