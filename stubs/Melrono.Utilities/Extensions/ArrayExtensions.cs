// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Removing an element from an array.
using System;

namespace Melrono.Utilities.Extensions
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// A new array without the element at <paramref name="index"/>.
        /// </summary>
        public static T[] RemoveAt<T>(this T[] array, int index)
        {
            if (index < 0 || index >= array.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            var result = new T[array.Length - 1];
            Array.Copy(array, 0, result, 0, index);
            Array.Copy(array, index + 1, result, index, array.Length - index - 1);
            return result;
        }
    }
}
