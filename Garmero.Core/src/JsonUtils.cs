/*
 * Json.NET helpers: building single "name":value fragments, serializing and deserializing without
 * throwing, reading typed values from a JObject, and serializing request bodies with camelCase
 * names and enums written as strings.
 */
using System;
using System.Dynamic;
using System.Linq;
using Garmero.Core.Managers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Garmero.Core
{
    public static class JsonUtils
    {
        /// <summary>
        /// Enums are written by name rather than as numbers. The name is inserted as given, so the
        /// pair age and 30 gives the fragment "age":30.
        /// </summary>
        public static string Attribute(string name, object value)
        {
            if (value is Enum)
            {
                value = value.ToString();
            }

            var jsonValue = JsonConvert.SerializeObject(value);

            if (string.IsNullOrEmpty(jsonValue))
            {
                return null;
            }

            return "\"" + name + "\":" + jsonValue;
        }

        /// <summary>
        /// Null content and any parse failure both return ObjectUtils.CreateNullObject&lt;T&gt;()
        /// instead of throwing.
        /// </summary>
        public static T TryDeserializeObject<T>(this string content)
        {
            try
            {
                if (content.IsNull())
                {
                    return ObjectUtils.CreateNullObject<T>();
                }

                return JsonConvert.DeserializeObject<T>(content);
            }
            catch
            {
                return ObjectUtils.CreateNullObject<T>();
            }
        }

        /// <summary>
        /// Null content and any serialization failure both return null.
        /// </summary>
        public static string TrySerializeObject(this object content)
        {
            try
            {
                if (content.IsNull())
                {
                    return null;
                }

                return JsonConvert.SerializeObject(content);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Any exception returns false with ObjectUtils.CreateNullObject&lt;T&gt;() as the model,
        /// so the out value is set on every path.
        /// </summary>
        public static bool TryDeserializeObject<T>(string content, out T model)
        {
            try
            {
                model = JsonConvert.DeserializeObject<T>(content);
                return true;
            }
            catch
            {
                model = ObjectUtils.CreateNullObject<T>();
                return false;
            }
        }

        public static T GetAttribute<T>(this JObject jsonObject, string attributeName)
        {
            var value = jsonObject.GetValue(attributeName);

            if (value.IsNull())
            {
                return default(T);
            }

            // The stored value is cast directly, so T must be the exact type held by the JValue.
            // Json.NET keeps JSON integers as long, so reading one as int throws
            // InvalidCastException.
            if (value is JValue jValue)
            {
                return jValue.Value == null ? default(T) : (T)jValue.Value;
            }

            // Arrays and objects are converted with ToObject<T>.
            if (value is JContainer jContainer)
            {
                return ((JToken)jContainer).ToObject<T>();
            }

            var jsonProperty = (JProperty)jsonObject.GetValue(attributeName).Cast<JProperty>();

            return ((JToken)jsonProperty).ToObject<T>();
        }

        /// <summary>
        /// Property names become camelCase, so CustomerId is written as customerId, and enums are
        /// written by name.
        /// </summary>
        public static string SerializeToRequest(object obj)
        {
            var settings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };
            settings.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());
            return JsonConvert.SerializeObject(obj, settings);
        }
    }
}
