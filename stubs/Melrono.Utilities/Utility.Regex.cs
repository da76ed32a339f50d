// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Utility.Regex: picks the best of several regular expression matches.
using System.Text.RegularExpressions;

namespace Melrono.Utilities
{
    public static partial class Utility
    {
        public static class Regex
        {
            /// <summary>
            /// The longest match, ties going to the leftmost; <see cref="Match.Empty"/> when there is none.
            /// </summary>
            public static Match GetBestRegexMatch(MatchCollection matches, string input)
            {
                Match best = Match.Empty;
                if (matches == null)
                {
                    return best;
                }

                foreach (Match match in matches)
                {
                    if (!match.Success)
                    {
                        continue;
                    }

                    if (!best.Success || match.Length > best.Length || (match.Length == best.Length && match.Index < best.Index))
                    {
                        best = match;
                    }
                }

                return best;
            }
        }
    }
}
