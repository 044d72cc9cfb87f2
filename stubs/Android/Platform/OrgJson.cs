// Stands in for Mono.Android's Org.Json: a JSON object read from JSON text and written back to it
// (names keep their order).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Org.Json
{
    public class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message) { }
    }

    public class JSONObject : Java.Lang.Object
    {
        private readonly List<KeyValuePair<string, object>> mValues = new List<KeyValuePair<string, object>>();

        public JSONObject() { }

        public JSONObject(string json)
        {
            try
            {
                // JsonDocument.Parse is strict, so text that Android's lenient JSONTokener reads,
                // such as single-quoted or unquoted names, throws JSONException here.
                using var document = JsonDocument.Parse(json ?? string.Empty);
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                    throw new JSONException("Value is not a JSONObject");
                mValues.AddRange(((JSONObject)Read(document.RootElement)).mValues);
            }
            catch (JsonException e)
            {
                throw new JSONException(e.Message);
            }
        }

        public override string ToString() => JsonSerializer.Serialize(ToPlain(this));

        private static object ToPlain(object value)
        {
            switch (value)
            {
                case JSONObject json:
                    return json.mValues.ToDictionary(p => p.Key, p => ToPlain(p.Value));
                case List<object> list:
                    return list.Select(ToPlain).ToList();
                default:
                    return value;
            }
        }

        private static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var json = new JSONObject();
                    foreach (var property in element.EnumerateObject())
                    {
                        // A repeated name moves to the end with its last value, while Android's
                        // JSONObject keeps the name where it first appeared.
                        json.mValues.RemoveAll(p => p.Key == property.Name);
                        json.mValues.Add(new KeyValuePair<string, object>(property.Name, Read(property.Value)));
                    }
                    return json;
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(Read).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt64(out var integer) ? integer : (object)element.GetDouble();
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
