using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Garmero.Core
{
    /// <summary>
    /// List reply: { "data": [...], "hasMore": bool, "extraData": [ { "key": value }, ... ] }.
    /// Each extraData element holds one named value.
    /// </summary>
    public class ObjectListModel<T>
    {
        public List<T> Data { get; set; } = new List<T>();
        public bool HasMore { get; set; }
        public List<object> ExtraData { get; set; }
        public bool IsAwaitingCriticalActionAuthorization { get; set; }

        /// <summary>
        /// A simple value (bool, number, text) of extraData; default when the key is missing.
        /// </summary>
        public TValue GetExtraAttribute<TValue>(string key)
        {
            return ExtraData.ExtractAttribute<TValue>(key);
        }

        /// <summary>
        /// An object or list of extraData read as TValue; default when the key is missing.
        /// </summary>
        public TValue GetExtraObject<TValue>(string key)
        {
            if (ExtraData == null)
            {
                return default;
            }

            foreach (var element in ExtraData)
            {
                var property = JObject.Parse(element.ToString()).Property(key);

                if (property != null)
                {
                    return property.Value.ToObject<TValue>();
                }
            }

            return default;
        }
    }
}
