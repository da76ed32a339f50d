// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Dictionary helpers: get or default, add or replace.
using System.Collections.Generic;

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
    }
}
