// Stands in for Xamarin.Essentials.Preferences: values kept in memory, one store per shared name.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object sLock = new object();
        /// <summary>
        /// Nothing here survives the process, whereas Essentials writes each store to the
        /// platform's shared preferences and keeps it across app restarts.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> sStores = new Dictionary<string, Dictionary<string, string>>();

        public static string Get(string key, string defaultValue, string sharedName)
        {
            lock (sLock)
            {
                if (sStores.TryGetValue(sharedName ?? string.Empty, out var store) && store.TryGetValue(key, out var value))
                {
                    return value;
                }

                return defaultValue;
            }
        }

        public static void Set(string key, string value, string sharedName)
        {
            lock (sLock)
            {
                var name = sharedName ?? string.Empty;
                if (!sStores.TryGetValue(name, out var store))
                {
                    store = new Dictionary<string, string>();
                    sStores[name] = store;
                }

                if (value == null)
                {
                    store.Remove(key);
                }
                else
                {
                    store[key] = value;
                }
            }
        }

        public static void Clear(string sharedName)
        {
            lock (sLock)
            {
                sStores.Remove(sharedName ?? string.Empty);
            }
        }
    }
}
