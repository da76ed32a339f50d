// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Utility.Date: dates for a time zone offset and for a day name.
using System;

namespace Melrono.Utilities
{
    public static partial class Utility
    {
        public static class Date
        {
            /// <summary>
            /// The current time at the given offset from UTC.
            /// </summary>
            public static DateTime GetDateFromUtcOffset(TimeSpan offset)
            {
                return DateTime.SpecifyKind(DateTime.UtcNow.Add(offset), DateTimeKind.Unspecified);
            }

            /// <summary>
            /// The date of the next day with the given English name ("Monday", any case), today included.
            /// </summary>
            public static DateTime GetDateByDay(string dayName)
            {
                foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                {
                    if (string.Equals(day.ToString(), dayName?.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        DateTime today = DateTime.Today;
                        return today.AddDays(((int)day - (int)today.DayOfWeek + 7) % 7);
                    }
                }

                throw new ArgumentException("Not an English day name: " + dayName, nameof(dayName));
            }
        }
    }
}
