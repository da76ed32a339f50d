// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Finds a run of items inside a list.
using System;
using System.Collections.Generic;

namespace Melrono.Utilities.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Index where <paramref name="subList"/> first occurs as a consecutive run in <paramref name="list"/>, or -1.
        /// </summary>
        public static int SubListIndex<T, TOther>(this IList<T> list, IList<TOther> subList, Func<T, TOther, bool> comparer)
        {
            for (int start = 0; start + subList.Count <= list.Count; start++)
            {
                int i = 0;
                while (i < subList.Count && comparer(list[start + i], subList[i]))
                {
                    i++;
                }

                if (i == subList.Count)
                {
                    return start;
                }
            }

            return -1;
        }
    }
}
