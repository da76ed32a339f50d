// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Bounded histories on linked lists, newest first.
using System.Collections.Generic;

namespace Melrono.Utilities
{
    public static class LinkedListExtensions
    {
        /// <summary>
        /// Adds the item at the head, then drops items from the tail while there are more than <paramref name="limit"/>.
        /// </summary>
        public static void AddFirst<T>(this LinkedList<T> list, T item, int limit)
        {
            list.AddFirst(item);
            while (list.Count > limit && list.Count > 0)
            {
                list.RemoveLast();
            }
        }

        /// <summary>
        /// Same as <see cref="AddFirst{T}(LinkedList{T}, T, int)"/>: newest first, at most <paramref name="limit"/> items.
        /// </summary>
        public static void AddLimited<T>(this LinkedList<T> list, T item, int limit)
        {
            list.AddFirst(item, limit);
        }
    }
}
