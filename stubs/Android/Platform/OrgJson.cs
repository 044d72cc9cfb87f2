// Stands in for Mono.Android's Org.Json: a JSON object kept as ordered names and values, read
// from and written back to JSON text.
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
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
        private readonly List<string> mNames = new List<string>();

        public JSONObject() { }

        public JSONObject(string json)
        {
            try
            {
                using var document = JsonDocument.Parse(json ?? string.Empty);
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                    throw new JSONException("Value is not a JSONObject");
                foreach (var property in document.RootElement.EnumerateObject())
                    Put(property.Name, Read(property.Value));
            }
            catch (JsonException e)
            {
                throw new JSONException(e.Message);
            }
        }

        public int Length() => mNames.Count;

        public IEnumerable<string> Keys() => mNames.ToList();

        public bool Has(string name) => mValues.ContainsKey(name);

        public JSONObject Put(string name, object value)
        {
            if (name == null)
                throw new JSONException("Names must be non-null");
            if (value == null)
            {
                Remove(name);
                return this;
            }
            if (!mValues.ContainsKey(name))
                mNames.Add(name);
            mValues[name] = value;
            return this;
        }

        public object Remove(string name)
        {
            if (!mValues.TryGetValue(name, out var value))
                return null;
            mValues.Remove(name);
            mNames.Remove(name);
            return value;
        }

        public object Opt(string name) => name != null && mValues.TryGetValue(name, out var value) ? value : null;

        public object Get(string name) => Opt(name) ?? throw new JSONException("No value for " + name);

        public string GetString(string name) => Get(name).ToString();

        public string OptString(string name) => OptString(name, string.Empty);

        public string OptString(string name, string fallback) => Opt(name)?.ToString() ?? fallback;

        public JSONObject GetJSONObject(string name) => Get(name) as JSONObject ?? throw new JSONException("Value at " + name + " is not a JSONObject");

        public JSONObject OptJSONObject(string name) => Opt(name) as JSONObject;

        public override string ToString()
        {
            return JsonSerializer.Serialize(ToPlain(this));
        }

        private static object ToPlain(object value)
        {
            switch (value)
            {
                case JSONObject json:
                    var map = new Dictionary<string, object>();
                    foreach (var name in json.mNames)
                        map[name] = ToPlain(json.mValues[name]);
                    return map;
                case List<object> list:
                    return list.Select(ToPlain).ToList();
                case Java.Lang.Object javaObject:
                    return javaObject.ToString();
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
                        json.Put(property.Name, Read(property.Value));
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
