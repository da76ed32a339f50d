/*
 * Formats DateTime values as time, date or combined strings using fixed invariant-culture
 * patterns, so the output is the same on every machine locale.
 */
using Melrono.Bot.Oscova;
using System;
using System.Globalization;

namespace Melrono.Bot.Oscova.Utilities
{
    internal static class DateTimeUtility
    {
        /// <summary>
        /// The AM/PM designator comes first, then 12-hour hours and minutes: 14:05 gives "PM 02
        /// 05".
        /// </summary>
        public static string TimeFormat => "tt hh mm";
        public static string DateFormat => "MMMM dd yyyy";
        public static string DateTimeFormat => "MMMM dd yyyy tt hh mm";
        public static string GetTimeString(DateTime dateTime) => dateTime.ToString(TimeFormat, CultureInfo.InvariantCulture);
        public static string GetDateTimeString(DateTime dateTime) => dateTime.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
        public static string GetDateString(DateTime dateTime) => dateTime.ToString(DateFormat, CultureInfo.InvariantCulture);
    }
}
