/*
 * Builds JSON object text from name/value pairs. Each pair is stored as a ready "name":value
 * fragment from JsonUtils.Attribute. Build and BuildMap wrap the fragments in braces and hand the
 * text to Json.NET. Fragments keep insertion order, and duplicate names are not checked.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Garmero.Core
{
    public class JsonObject
    {
        private List<string> attributes;

        /// <summary>
        /// Copies each top-level property of the JObject; nested values are serialized whole as
        /// JSON tokens.
        /// </summary>
        public JsonObject(JObject jObject) : this()
        {
            foreach (KeyValuePair<string, JToken> keyValue in jObject)
            {
                AddAttribute(keyValue.Key, keyValue.Value);
            }
        }

        public JsonObject(string name, object obj) : this()
        {
            AddAttribute(name, obj);
        }

        public JsonObject()
        {
            attributes = new List<string>();
        }

        /// <summary>
        /// Values that IsNotNull reports as missing are left out instead of being written as null.
        /// </summary>
        public void AddAttributeIfIsNotNull(string name, object obj)
        {
            if (obj.IsNotNull())
            {
                AddAttribute(name, obj);
            }
        }

        public void AddAttribute(string name, object obj)
        {
            var attribute = JsonUtils.Attribute(name, obj);
            attributes.Add(attribute);
        }

        public void AddRange(Dictionary<string, object> properties)
        {
            foreach (var property in properties)
            {
                AddAttribute(property.Key, property.Value);
            }
        }

        /// <summary>
        /// The assembled text is parsed and serialized again, so the result uses SerializeObject's
        /// default compact formatting regardless of the Indented setting given to the parse.
        /// Fragments that do not form valid JSON make the parse throw.
        /// </summary>
        public string Build()
        {
            string result = "{";

            foreach (var attribute in attributes)
            {
                int currentIndex = attributes.IndexOf(attribute);

                if (attributes.Count > 1 && currentIndex != attributes.Count)
                {
                    result += attribute + ",";
                }
                else
                {
                    result += attribute;
                }
            }
            result += "}";

            return JsonConvert.SerializeObject(JsonConvert.DeserializeObject(result, new JsonSerializerSettings { Formatting = Formatting.Indented }));
        }

        /// <summary>
        /// Returns the parsed value instead of text; for object text Json.NET returns a JObject.
        /// </summary>
        public object BuildMap()
        {
            string result = "{";

            foreach (var attribute in attributes)
            {
                int currentIndex = attributes.IndexOf(attribute);

                if (attributes.Count > 1 && currentIndex != attributes.Count)
                {
                    result += attribute + ",";
                }
                else
                {
                    result += attribute;
                }
            }
            result += "}";

            return JsonConvert.DeserializeObject(result, new JsonSerializerSettings { Formatting = Formatting.Indented });
        }
    }
}
