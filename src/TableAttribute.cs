/*
 * Mapping attributes: TableAttribute ties a class to a database and table; ColumnAttribute ties a
 * property to a column, a column type and a primary-key flag.
 */
using System;
// 自定义的表特性
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public class TableAttribute : Attribute
{
    public DataBaseName database { get; set; }
    public TableName tableName { get; set; }
}

[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
public class ColumnAttribute : Attribute
{
    public string columnName { get; set; }
    public ColumnType columnType { get; set; }
    public bool PrimaryKey { get; set; }
}
