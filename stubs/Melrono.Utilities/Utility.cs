// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Small working replacements of the members this project calls.
using System;

namespace Melrono.Utilities
{
    public static partial class Utility
    {
        public static class Random
        {
            private static readonly System.Random Source = new System.Random();
            private static readonly object SyncRoot = new object();

            public static int Next(int maxValue)
            {
                lock (SyncRoot) return Source.Next(maxValue);
            }

            public static double NextDouble()
            {
                lock (SyncRoot) return Source.NextDouble();
            }

            public static double NextDouble(double minValue, double maxValue)
            {
                return minValue + NextDouble() * (maxValue - minValue);
            }
        }
    }
}
