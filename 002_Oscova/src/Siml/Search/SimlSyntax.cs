namespace Melrono.Bot.Siml.Search
{
    /// <summary>
    /// Notations of the special words of a SIML pattern, by SIML version.
    /// </summary>
    internal static class SimlSyntax
    {
        internal enum Tag
        {
            Siml20
        }

        internal sealed class Notation
        {
            private readonly string _siml20;

            internal Notation(string siml20)
            {
                _siml20 = siml20;
            }

            /// <summary>
            /// The version is not consulted; Siml20 is the only Tag, so each notation always
            /// returns its SIML 2.0 string.
            /// </summary>
            internal string GetString(Tag version)
            {
                return _siml20;
            }
        }

        internal static Notation SetPattern { get; } = new Notation("[");

        internal static Notation RegularExpressionNotation { get; } = new Notation("@");

        internal static Notation PriorityWordNotation { get; } = new Notation("^");

        /// <summary>
        /// Front and back chunk notations are both "-", so the symbol alone does not tell them
        /// apart.
        /// </summary>
        internal static Notation ChunkFrontWord { get; } = new Notation("-");

        internal static Notation ChunkBackWord { get; } = new Notation("-");
    }

    /// <summary>
    /// Regular expressions of the search modes; {0} is the searched word.
    /// </summary>
    internal static class RegexPatterns
    {
        /// <summary>
        /// {0} is inserted as given, so regex metacharacters in the word keep their meaning. For
        /// "hi" this gives \bhi\b, which matches "hi" but not "high".
        /// </summary>
        public const string SearchModePriorityWord = @"\b{0}\b";
        /// <summary>
        /// The word must end a word: "ing" matches inside "sing".
        /// </summary>
        public const string SearchModeFrontWordChunk = @"\b\w*{0}\b";
        /// <summary>
        /// The word must start a word: "sing" matches inside "singer".
        /// </summary>
        public const string SearchModeBackWordChunk = @"\b{0}\w*\b";
    }
}
