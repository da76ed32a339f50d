namespace Melrono.Bot.Common
{
    /// <summary>
    /// Regular expression patterns used by the built-in entity recognizers.
    /// </summary>
    internal static class Patterns
    {
        /// <summary>
        /// A comma group must have exactly three digits, for example "-1,234.5". Plain digits are
        /// the fallback, for example "1234".
        /// </summary>
        public const string FormattableNumber = @"-?(?:\d{1,3}(?:,\d{3})+|\d+)(?:\.\d+)?";
        /// <summary>
        /// The lookarounds stop a match that starts or ends inside a word or a decimal, so neither
        /// "abc12" nor "12px" yields a number.
        /// </summary>
        public const string NumberPattern = @"(?<![\w.])" + FormattableNumber + @"(?!\w|\.\d)";
        /// <summary>
        /// "21st" captures 21 in the value group.
        /// </summary>
        public const string SequentialNumber = @"(?<![\w.])(?<value>\d+)(?:st|nd|rd|th)(?!\w)";
        public const string NumberSequencePattern = @"(?<![\w-])\d+(?:-\d+)+(?![\w-])";

        /// <summary>
        /// An amount followed by a unit: {0} is the number pattern, {1} the alternation of units.
        /// </summary>
        public const string PluralNumber = @"(?<![\w.,])(?<amount>{0})\s?(?<unit>{1})(?![^\W\d_])(?!(?<=[^\W_])\d)";

        public const string EmailPattern = @"[A-Za-z0-9._%+-]+@[A-Za-z0-9-]+(?:\.[A-Za-z0-9-]+)*\.[A-Za-z]{2,}";
        public const string IpAddress = @"(?<![\d.])(?:(?:25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(?:25[0-5]|2[0-4]\d|1?\d?\d)(?![\d.]*\d)";
        public const string PhoneNumberIndian = @"(?<![\d+])(?:\+91[\s-]?|0)?[6-9]\d{4}[\s-]?\d{5}(?!\d)";
        public const string PostalCodeIndia = @"(?<!\d)[1-9]\d{2}\s?\d{3}(?!\d)";
    }
}
