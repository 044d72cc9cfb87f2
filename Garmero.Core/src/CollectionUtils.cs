using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    /// <summary>
    /// List and dictionary helpers; several are also called as extension methods.
    /// </summary>
    public static class CollectionUtils
    {
        /// <summary>
        /// A null collection counts as empty.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        public static bool IsLast<T>(this List<T> list, T item)
        {
            return list != null && list.Count > 0 && EqualityComparer<T>.Default.Equals(list[list.Count - 1], item);
        }

        public static bool IsFirst<T>(this List<T> list, T item)
        {
            return list != null && list.Count > 0 && EqualityComparer<T>.Default.Equals(list[0], item);
        }

        /// <summary>
        /// Position 1 is the top of the stack, 2 the entry below it.
        /// </summary>
        public static T Peek<T>(this Stack<T> stack, int position)
        {
            return stack.ElementAt(position - 1);
        }

        public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return !source.IsNullOrEmpty();
        }

        /// <summary>
        /// Copies every entry of source into target; a key already in target throws, as Dictionary.Add does.
        /// </summary>
        public static void AddRange(this Dictionary<string, object> target, Dictionary<string, object> source)
        {
            if (source == null)
            {
                return;
            }

            foreach (var item in source)
            {
                target.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Copies every entry of source into target; a key already in target takes the new value.
        /// </summary>
        public static void AddRangeObsolete(this Dictionary<string, object> target, Dictionary<string, object> source)
        {
            if (source == null)
            {
                return;
            }

            foreach (var item in source)
            {
                target[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// Adds every number from first to last, both included.
        /// </summary>
        public static void AddRange(this List<int> list, int first, int last)
        {
            for (var number = first; number <= last; number++)
            {
                list.Add(number);
            }
        }

        public static Dictionary<string, object> CreateDict(string key, object value)
        {
            return new Dictionary<string, object> { { key, value } };
        }

        public static bool TryFindValue<T>(this List<T> list, Predicate<T> match, out T value)
        {
            var index = list.FindIndex(match);
            value = index < 0 ? default(T) : list[index];
            return index >= 0;
        }

        /// <summary>
        /// The value as text, or null when the key is missing.
        /// </summary>
        public static string GetValue(this Dictionary<string, object> dictionary, string key)
        {
            if (dictionary == null || key == null || !dictionary.TryGetValue(key, out var value))
            {
                return null;
            }

            return value?.ToString();
        }

        /// <summary>
        /// The value cast to T, or default(T) when the key is missing.
        /// </summary>
        public static T GetValue<T>(this Dictionary<string, object> dictionary, string key)
        {
            if (dictionary == null || key == null || !dictionary.TryGetValue(key, out var value) || value == null)
            {
                return default(T);
            }

            return (T)value;
        }

        public static bool IsIn<T>(this T value, params T[] values)
        {
            return values != null && values.Contains(value);
        }
    }
}
