/*
 * Names the pre-built system entity types as dotted strings and keeps the regular expressions and
 * time formats that the built-in recognizers use. The type names share a sys. prefix and nest by
 * dots, so Integer sits under sys.number. When ReplaceResponseVariable is set, Result replaces a
 * response variable that equals one of these types, compared case-insensitively, with the text of
 * the first matching entity.
 */
using System;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Supported pre-built system entity types.
    /// </summary>
    public class Sys
    {
        internal const string TEMP = "TEMP";

        public const string Text = "sys.text";
        public const string Url = "sys.url";
        public const string Country = "sys.geo.country";
        public const string Positive = "sys.positive";
        public const string Negative = "sys.negative";
        public const string Color = "sys.color";
        public const string Number = "sys.number";
        public const string Ordinal = "sys.ordinal";
        public const string Integer = "sys.number.integer";
        public const string Language = "sys.language";
        public const string Email = "sys.email";
        public const string MusicGenre = "sys.music.genre";
        public const string UnitInformation = "sys.unit.information";
        public const string UnitInformationName = "sys.unit.information.name";
        public const string UnitLengthName = "sys.unit.length.name";
        public const string UnitWeightName = "sys.unit.weight.name";
        public const string UnitSpeedName = "sys.unit.speed.name";
        public const string UnitVolumeName = "sys.unit.volume.name";
        public const string UnitTemperatureName = "sys.unit.temperature.name";
        public const string UnitAreaName = "sys.unit.area.name";
        public const string Temperature = "sys.temperature";
        public const string UnitArea = "sys.unit.area";
        public const string UnitSpeed = "sys.unit.speed";
        public const string UnitLength = "sys.unit.length";
        public const string UnitVolume = "sys.unit.volume";
        public const string UnitWeight = "sys.unit.weight";
        public const string Duration = "sys.duration";
        public const string IpAddress = "sys.geo.ip";
        public const string Age = "sys.age";
        public static string UsPhoneNumber = "sys.phone.us";
        public const string UsPostalCode = "sys.geo.postal.us";
        public const string UkPostalCode = "sys.geo.postal.uk";
        public const string IndianPostalCode = "sys.geo.postal.ind";
        public const string Percentage = "sys.percentage";
        public const string StatesUS = "sys.geo.state.us";
        public const string StatesIndia = "sys.geo.state.ind";
        public const string NumberSequence = "sys.number.sequence";
        public const string Currency = "sys.currency";
        public const string CurrencyName = "sys.currency.name";
        public const string Cardinal = "sys.cardinal";
        public const string IndianPhoneNumber = "sys.phone.ind";
        public const string Time = "sys.time";
        public const string Month = "sys.date.month";
        public const string Day = "sys.date.day";
        public const string Date = "sys.date";
        public const string DateTime = "sys.date.time";
        public const string User = "sys.user";
        public const string Bot = "sys.bot";

        // Patterns and formats of the built-in recognizers; the number-with-unit ones share Patterns.PluralNumber.
        internal const string DecimalEntityPattern = Melrono.Bot.Common.Patterns.FormattableNumber;
        internal const string AreaEntityPattern = Melrono.Bot.Common.Patterns.PluralNumber;
        internal const string LengthEntityPattern = Melrono.Bot.Common.Patterns.PluralNumber;
        internal const string SpeedEntityPattern = Melrono.Bot.Common.Patterns.PluralNumber;
        internal const string VolumeEntityPattern = Melrono.Bot.Common.Patterns.PluralNumber;
        internal const string WeightEntityPattern = Melrono.Bot.Common.Patterns.PluralNumber;
        /// <summary>
        /// The {0} placeholder takes the amount pattern and {1} the unit pattern. Between them an
        /// optional degree sign, or the word degree or degrees, may stand. A match cannot start
        /// right after a word character, dot or comma, and cannot end right before a letter.
        /// </summary>
        internal const string TemperatureEntityPattern = @"(?<![\w.,])(?<amount>{0})\s?(?:°\s?|degrees?\s)?(?<unit>{1})(?![^\W\d_])";
        internal const string TimeUnitHour = "hour";
        internal const string TimeUnitMinute = "minute";
        /// <summary>
        /// Matches a twelve-hour time without minutes, such as 7pm or 07 am; a preceding colon or
        /// word character blocks the match.
        /// </summary>
        internal const string TimeEntityPatternHourMeridiem = @"(?<![\w:])(?<hour>1[0-2]|0?[1-9])\s?(?<meridiem>[ap]m)(?!\w)";
        /// <summary>
        /// Matches an hour from 0 to 23 with minutes and an optional meridiem, such as 14:30 or
        /// 2:30pm; the minute group keeps its colon.
        /// </summary>
        internal const string TimeEntityPatternHourMinuteMeridiem = @"(?<![\w:])(?<hour>[01]?\d|2[0-3])(?<minute>:[0-5]\d)(?:\s?(?<meridiem>[ap]m))?(?!\w)";
        /// <summary>
        /// Matches a count of hours or minutes, such as 90 minutes, with the unit singular or
        /// plural.
        /// </summary>
        internal const string TimeEntityPatternNumberUnit = @"(?<![\w.])(?<amount>\d+)\s?(?<unit>hours?|minutes?)(?!\w)";
        /// <summary>
        /// These are custom DateTime formats: h is the 12-hour hour, H the 24-hour hour, mm the
        /// minutes and tt the AM/PM designator.
        /// </summary>
        internal const string TimeHourMeridiemFormat = "htt";
        internal const string TimeHourMinuteFormat = "H:mm";
        internal const string TimeHourMinuteMeridiemFormat = "h:mmtt";
        internal const string UrlEntity = @"(?i)\b(?:https?://|www\.)[\w-]+(?:\.[\w-]+)+(?:[/?#][^\s]*)?";
        /// <summary>
        /// Allows an optional +1 prefix, then an area code starting 2 to 9 with or without
        /// parentheses, then three and four digits with an optional space, dot or hyphen between
        /// groups. The digit lookarounds reject matches inside longer runs of digits.
        /// </summary>
        internal const string UsPhoneNumberPattern = @"(?<![\d+])(?:\+?1[\s.-]?)?(?:\([2-9]\d{2}\)|[2-9]\d{2})[\s.-]?\d{3}[\s.-]?\d{4}(?!\d)";
        internal const string UsZipCode = @"(?<!\d)\d{5}(?:-\d{4})?(?!\d)";
        /// <summary>
        /// Matches one or two letters, a digit and an optional letter or digit, then an optional
        /// space, a digit and two letters, ignoring case.
        /// </summary>
        internal const string UkPostalCodePattern = @"(?i)\b[A-Z]{1,2}\d[A-Z\d]?\s?\d[A-Z]{2}\b";
    }
}
