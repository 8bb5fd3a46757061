// Stand-in for the MiniJSON plugin: hands on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public static class MiniJSON
{
    // Objects come back as Dictionary<string, object>, arrays as List<object>, numbers as long or double.
    public static object Deserialize(string json)
    {
        // Null text throws here, as JsonDocument.Parse does, and malformed text throws a
        // JsonException, whereas MiniJSON's Deserialize returns null for null text.
        using (JsonDocument document = JsonDocument.Parse(json))
        {
            return ToObject(document.RootElement);
        }
    }

    public static string Serialize(object obj)
    {
        return JsonSerializer.Serialize(obj);
    }

    static object ToObject(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    dictionary[property.Name] = ToObject(property.Value);
                }
                return dictionary;
            case JsonValueKind.Array:
                List<object> list = new List<object>();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(ToObject(item));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                long number;
                return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }
}
