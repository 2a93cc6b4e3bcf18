// Stand-in for the MiniJSON parser: only Json.Deserialize, handed on to System.Text.Json.
// Objects → Dictionary<string,object>, arrays → List<object>, strings → string, integers → long,
// other numbers → double, true/false → bool, null → null; invalid input → null.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return to_object(doc.RootElement);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static object to_object(JsonElement _e)
        {
            switch (_e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in _e.EnumerateObject())
                        dict[p.Name] = to_object(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in _e.EnumerateArray())
                        list.Add(to_object(item));
                    return list;
                case JsonValueKind.String:
                    return _e.GetString();
                case JsonValueKind.Number:
                    if (_e.TryGetInt64(out long l))
                        return l;
                    return _e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
