using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A panel item: a component and the name of its field or property that Set writes (e.g. a
/// UILabel's "text", a widget's "color", a Transform's "localPosition", a UIGrid's
/// "repositionNow").
/// </summary>
[Serializable]
public class PropertyReference
{
    public Component target;
    public string name;

    public void Set(object value)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = target.GetType().GetField(name, flags);
        PropertyInfo property = field == null ? target.GetType().GetProperty(name, flags) : null;
        Type type = field != null ? field.FieldType : property.PropertyType;
        // A number or text is converted to the member's type, so a label's text takes an int.
        if (type == typeof(string))
            value = value == null ? null : value.ToString();
        else if (value is IConvertible && type.IsPrimitive)
            value = Convert.ChangeType(value, type);
        if (field != null)
            field.SetValue(target, value);
        else
            property.SetValue(target, value);
    }
}
