namespace Melrono.Bot.Siml.Graph
{
    /// <summary>
    /// Pattern symbols of the classic graph. "_" and "#" (one or more, zero or more words) are tried before exact
    /// words, "*" and "$" after them; "%" passes over words without capturing them; "*3" takes exactly three words and
    /// "*~3" at most three.
    /// </summary>
    internal static class Symbols
    {
        /// <summary>
        /// Prefix for a regex path, matching the "@{0}" search sequence format.
        /// </summary>
        public const string Regex = "@";
        public const string AnyTokenRanged = "[";
        public const string AnyTokenRangedUnderscore = "[";
        public const string ZeroOrMore = "_";
        public const string ZeroOrMoreHash = "#";
        public const string ZeroOrOne = "*";
        public const string ZeroOrOneHash = "$";
        public const string Blank = "%";
        public const string Illegal = "-";
        /// <summary>
        /// Same text as the marker SearchSequence uses to switch to the previous section.
        /// </summary>
        public const string That = "<previous>";
        public const string PriorityWord = "^";
    }

    /// <summary>
    /// Formats of the search sequence entries recorded for the paths a match took.
    /// </summary>
    internal static class SystemReservedNames
    {
        /// <summary>
        /// Filled with string.Format: set "colors" gives "[colors]". Keyword "run" gives "run-" as
        /// a word start and "-run" as a word end.
        /// </summary>
        public const string Set = "[{0}]";
        public const string Regex = "@{0}";
        public const string Keyword = "{0}";
        public const string WordStart = "{0}-";
        public const string WordEnd = "-{0}";
    }
}
