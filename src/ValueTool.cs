using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Maps database rows onto the [Column] properties of a class: one row to a T, rows to a T[].
/// </summary>
public static class ValueTool
{
    public static T PraseLocalToClass<T>(object data)
    {
        return (T)PraseLocalToClass(typeof(T), data);
    }

    private static object PraseLocalToClass(Type type, object data)
    {
        if (type.IsArray)
        {
            Dictionary<string, object>[] rows = (Dictionary<string, object>[])data;
            Array array = Array.CreateInstance(type.GetElementType(), rows.Length);
            for (int i = 0; i < rows.Length; i++)
            {
                array.SetValue(PraseLocalToClass(type.GetElementType(), rows[i]), i);
            }
            return array;
        }

        Dictionary<string, object> row = (Dictionary<string, object>)data;
        object obj = Activator.CreateInstance(type);
        foreach (PropertyInfo prop in type.GetProperties())
        {
            ColumnAttribute attr = prop.GetCustomAttribute<ColumnAttribute>(false);
            object value;
            if (attr == null || !row.TryGetValue(attr.columnName, out value) || value == null)
            {
                continue;
            }
            // Bools are stored as the 'True'/'False' text that the DAO writes.
            if (prop.PropertyType == typeof(bool))
            {
                value = bool.Parse((string)value);
            }
            prop.SetValue(obj, Convert.ChangeType(value, prop.PropertyType));
        }
        return obj;
    }
}
