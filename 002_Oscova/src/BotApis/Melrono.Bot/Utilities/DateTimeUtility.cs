using Melrono.Bot.Oscova;
using System;

namespace Melrono.Bot.Oscova.Utilities
{
    internal static class DateTimeUtility
    {
        public static string TimeFormat => "{0:aa hh mm}";
        public static string DateFormat => "{0:MMMM dd yyyy}";
        public static string DateTimeFormat => "{0:MMMM dd yyyy aa hh mm}";
        public static string GetTimeString(DateTime dateTime) => dateTime.ToString(TimeFormat);
        public static string GetDateTimeString(DateTime dateTime) => dateTime.ToString(DateTimeFormat);
        public static string GetDateString(DateTime dateTime) => dateTime.ToString(DateFormat);
    }
}
