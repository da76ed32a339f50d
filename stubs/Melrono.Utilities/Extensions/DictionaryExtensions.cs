// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Dictionary helpers: get or default, add or replace, remove by value.
using System.Collections.Generic;
using System.Linq;

namespace Melrono.Utilities.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value for the key, or the default value when the key is absent.
        /// </summary>
        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out TValue value) ? value : default(TValue);
        }

        /// <summary>
        /// Adds the value, or replaces the one already stored under the key.
        /// </summary>
        public static void Put<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }

        /// <summary>
        /// Removes every entry whose value equals <paramref name="value"/>; true if any was removed.
        /// </summary>
        public static bool Remove<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TValue value)
        {
            var comparer = EqualityComparer<TValue>.Default;
            List<TKey> keys = dictionary.Where(pair => comparer.Equals(pair.Value, value)).Select(pair => pair.Key).ToList();
            foreach (TKey key in keys)
            {
                dictionary.Remove(key);
            }

            return keys.Count > 0;
        }
    }
}
