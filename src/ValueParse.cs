using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Copies between the public fields of a class and a JSON dictionary keyed by the field names.
/// </summary>
public static class ValueParse
{
    public static object ParseJsonToClass(Type type, IDictionary dictionary)
    {
        object obj = Activator.CreateInstance(type);
        foreach (FieldInfo field in type.GetFields())
        {
            if (dictionary.Contains(field.Name) && dictionary[field.Name] != null)
            {
                field.SetValue(obj, Convert.ChangeType(dictionary[field.Name], field.FieldType));
            }
        }
        return obj;
    }

    public static object ParseClassToJson(object obj)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        foreach (FieldInfo field in obj.GetType().GetFields())
        {
            dictionary[field.Name] = field.GetValue(obj);
        }
        return dictionary;
    }
}
