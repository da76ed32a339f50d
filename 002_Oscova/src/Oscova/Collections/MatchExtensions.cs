using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Melrono.Bot.Oscova.Extensions;

namespace Melrono.Bot.Oscova.Collections
{
    /// <summary>
    /// Regex helpers used by the entity recognizers.
    /// </summary>
    public static class MatchExtensions
    {
        /// <summary>
        /// Gets all non-empty matches of the regex in the text.
        /// </summary>
        public static IEnumerable<Match> MatchAll(this string text, Regex regex)
        {
            // Zero-length matches are dropped, so a pattern that can match empty text yields no
            // empty results.
            return regex.Matches(text).Where(match => match.Length > 0);
        }

        /// <summary>
        /// Gets all matches of the entries' regex, each with the reference of the entry it matched.
        /// </summary>
        public static IEnumerable<MatchItem> MatchAll(this string text, EntryCollection entries, Regex regex)
        {
            foreach (var match in text.MatchAll(regex))
            {
                var entry = entries.Find(match.Value);
                // The reference falls back from the entry's Reference to its Value, and to the
                // matched text when Find returns no entry.
                yield return new MatchItem(match) { Reference = entry?.Reference ?? entry?.Value ?? match.Value };
            }
        }

        public static MatchCollection Matches(this string text, Regex regex)
        {
            return regex.Matches(text);
        }

        /// <summary>
        /// Creates a pattern that matches any of the words, not inside another word or number.
        /// </summary>
        public static string CreateMatchWordPattern(this List<string> words)
        {
            return WordPattern(string.Join("|", words.Select(Regex.Escape)));
        }

        internal static string WordPattern(string alternation)
        {
            // Rejects a match next to a letter or inside a run of digits, but allows a
            // neighbouring underscore. "cat" matches in "cat." and "3cat" but not in "cats". "12"
            // does not match in "123".
            return @"(?<![^\W\d_])(?!(?<=\d)\d)(?:" + alternation + @")(?![^\W\d_])(?!(?<=\d)\d)";
        }
    }
}
