// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Comparisons of doubles within a small tolerance.
using System;

namespace Melrono.Utilities.Extensions
{
    public static class DoubleExtensions
    {
        private const double Epsilon = 1e-9;

        public static bool IsZero(this double value)
        {
            return Math.Abs(value) < Epsilon;
        }

        public static bool IsEqualTo(this double value, double other)
        {
            return Math.Abs(value - other) < Epsilon;
        }

        public static bool IsNotEqualTo(this double value, double other)
        {
            return !value.IsEqualTo(other);
        }

        public static bool IsWholeNumber(this double value)
        {
            return value.IsEqualTo(Math.Round(value));
        }
    }
}
