using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    /// <summary>
    /// Map.
    /// </summary>
    public class Map
    {
        /// <summary>
        /// Entities.
        /// </summary>
        public Dictionary<string, object> entities;
        /// <summary>
        /// Saved values.
        /// </summary>
        public Dictionary<string, object> savedValues;
        /// <summary>
        /// Gets a value indicating whether this <see cref="Map"/> is empty.
        /// </summary>
        /// <value><c>true</c> if is empty; otherwise, <c>false</c>.</value>
        public bool IsEmpty => (!ObjectUtils.IsNotNull(entities) || entities.Count == 0);
        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count => entities?.Count ?? 0;
        /// <summary>
        /// Initializes a new instance of the <see cref="Map"/> class.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public Map(string key, object value) : this()
        {
            Add(key, value);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Map"/> class.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="dicValues">Dic values.</param>
        public Map(string key, Dictionary<string, object> dicValues) : this()
        {
            foreach (var entry in dicValues)
            {
                Add(entry.Key, entry.Value);
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Map"/> class.
        /// </summary>
        public Map()
        {
            entities = new Dictionary<string, object>();
            savedValues = new Dictionary<string, object>();
        }
        /// <summary>
        /// Copies the entries of the other map but not its saved values.
        /// </summary>
        public Map(Map map) : this()
        {
            Add(map);
        }
        /// <summary>
        /// Add the specified parameter and value.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <param name="value">Value.</param>
        public void Add(string parameter, object value)
        {
            SetValue(parameter, value);
        }
        /// <summary>
        /// Add the specified map.
        /// </summary>
        /// <param name="map">Map.</param>
        public void Add(Map map)
        {
            foreach (var item in map.GetValues())
            {
                SetValue(item.Key, item.Value);
            }
        }
        /// <summary>
        /// Add the specified values.
        /// </summary>
        /// <param name="values">Values.</param>
        public void Add(List<Tuple<string, object>> values)
        {
            foreach (var item in values)
            {
                Add(item.Item1, item.Item2);
            }
        }
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="parameter">Parameter.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public T GetValue<T>(string parameter)
        {
            // This check catches only enum types; any other type ends in a direct cast of the
            // stored object.
            if (typeof(T).BaseType == typeof(Enum))
            {
                return EnumUtils.GetEnum<T>(GetValue(parameter));
            }

            if (typeof(T) == typeof(string))
            {
                // A missing key makes ToString throw here; this branch has no fallback.
                return ObjectUtils.Cast<T>(GetValue(parameter).ToString());
            }

            if (typeof(T) == typeof(int))
            {
                try
                {
                    // A missing key or a value that does not parse gives 0, so a stored 0 and a
                    // missing key look the same.
                    return ObjectUtils.Cast<T>(int.Parse(GetValue(parameter).ToString()));
                }
                catch
                {
                    return ObjectUtils.Cast<T>(0);
                }
            }

            if (typeof(T) == typeof(double))
            {
                try
                {
                    return ObjectUtils.Cast<T>(DoubleUtils.ToDouble(GetValue(parameter).ToString()));
                }
                catch
                {
                    return ObjectUtils.Cast<T>(0d);
                }
            }

            if (typeof(T) == typeof(decimal))
            {
                try
                {
                    return ObjectUtils.Cast<T>(DecimalUtils.ToDecimal(GetValue(parameter).ToString()));
                }
                catch
                {
                    return ObjectUtils.Cast<T>(0m);
                }
            }

            return ObjectUtils.Cast<T>(GetValue(parameter));
        }
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="parameter">Parameter.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public T GetValue<T>(string parameter, object defaultValue)
        {
            // The default is used only when the key is absent; a key stored with a null value
            // still goes through GetValue<T>.
            if (entities.TryGetValue(parameter, out _))
            {   
                return GetValue<T>(parameter);
            }

            return ObjectUtils.Cast<T>(defaultValue);
        }
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="parameter">Parameter.</param>
        public object GetValue(string parameter)
        {
            entities.TryGetValue(parameter, out var mapValue);

            return mapValue;
        }
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="parameter">Parameter.</param>
        /// <param name="defaultValue">Default value.</param>
        public object GetValue(string parameter, object defaultValue)
        {
            if (entities.TryGetValue(parameter, out var mapValue))
            {
                return mapValue;
            }

            return defaultValue;
        }
        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <param name="value">Value.</param>
        public void SetValue(string parameter, object value)
        {
            // Adding an existing key replaces its value and never throws on duplicates.
            if (Contains(parameter))
            {
                entities[parameter] = value;
                return;
            }
            
            entities.Add(parameter, value);
        }
        /// <summary>
        /// Contains the specified parameter.
        /// </summary>
        /// <returns>The contains.</returns>
        /// <param name="parameter">Parameter.</param>
        public bool Contains(string parameter)
        {
            return entities.Any((v) => v.Key == parameter);
        }
        /// <summary>
        /// Remove the specified parameter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        public void Remove(string parameter)
        {
            if (Contains(parameter))
            {
                entities.Remove(parameter);
            }
        }
        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <returns>The values.</returns>
        public Dictionary<string, object> GetValues()
        {
            // Returns a copy, so changing the result does not change the map.
            Dictionary<string, object> values = new Dictionary<string, object>();

            foreach (var item in entities)
            {
                values.Add(item.Key, item.Value);
            }

            return values;
        }
        /// <summary>
        /// Gets the not null values.
        /// </summary>
        /// <returns>The not null values.</returns>
        public Dictionary<string, object> GetNotNullValues()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();

            foreach (var item in entities)
            {
                // Both null values and empty strings are left out, since each formats to an empty
                // string.
                if (!string.IsNullOrEmpty($"{item.Value}"))
                    values.Add(item.Key, item.Value);
            }

            return values;
        }
        /// <summary>
        /// Removes the case null value.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        public void RemoveCaseNullValue(string parameter)
        {
            if (GetValue(parameter) == null && Contains(parameter))
            {
                entities.Remove(parameter);
            }
        }
        /// <summary>
        /// Clear this instance.
        /// </summary>
        public void Clear()
        {
            // Replaces both dictionaries, so saved values are lost as well.
            entities = new Dictionary<string, object>();
            savedValues = new Dictionary<string, object>();
        }
        /// <summary>
        /// Clears the all except the paramaters values.
        /// </summary>
        /// <param name="keys">Keys.</param>
        public void ClearAllExcept(string[] keys)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();

            foreach (var key in keys)
            {
                if (entities.TryGetValue(key, out object value))
                {
                    values.Add(key, value);
                }
            }

            entities = values;
        }
        /// <summary>
        /// Clears all except.
        /// </summary>
        /// <param name="key">Key.</param>
        public void ClearAllExcept(string key)
        {
            // The key is put back even when it was absent, so the map then holds that key with a
            // null value in both dictionaries.
            entities.TryGetValue(key, out object value);
            savedValues.TryGetValue(key, out object savedValue);

            Clear();
            entities.Add(key, value);
            savedValues.Add(key, savedValue);
        }
        /// <summary>
        /// Save the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        public void Save(string key)
        {
            // A missing key saves null, and a later Restore then adds the key with a null value.
            object value = GetValue(key);

            if (savedValues.ContainsKey(key))
            {
                savedValues.Remove(key);
            }

            savedValues.Add(key, value);
        }
        /// <summary>
        /// Restore the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        public void Restore(string key)
        {
            // A saved value can be restored only once, because it is removed after being added
            // back.
            if (savedValues.ContainsKey(key))
            {
                var savedValue = savedValues[key];
                Add(key, savedValue);
                savedValues.Remove(key);
            }
        }

        /// <summary>
        /// True when any key of otherMap is absent here or differs by string form; keys only in
        /// this map are not checked. 1 and "1" count as equal.
        /// </summary>
        public bool Compare(Map otherMap)
        {
            bool hasChanges = false;

            foreach (var item in otherMap.GetValues())
            {
                if (entities.ContainsKey(item.Key))
                {
                    bool isSameValue = entities[item.Key]?.ToString() == item.Value?.ToString();
                    
                    if (isSameValue)
                        continue;
                }

                hasChanges = true;
                break;
            }

            return hasChanges;
        }
    }
}
