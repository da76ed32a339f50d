using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Collections
{
    internal static class EntryPattern
    {
        /// <summary>
        /// Joins the entries (character references decoded, regex-escaped, longest first) with the separator.
        /// </summary>
        public static string Join(string separator, EntryCollection entries)
        {
            // Decoding comes before escaping, so "&amp;" matches a literal "&". Longest first
            // makes the alternation try "new york" before "new".
            return string.Join(separator, entries.Select(entry => WebUtility.HtmlDecode(entry.Value))
                .OrderByDescending(value => value.Length).Select(Regex.Escape));
        }
    }
}
