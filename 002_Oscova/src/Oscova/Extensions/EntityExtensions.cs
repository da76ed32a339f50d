using System.Linq;
using System.Net;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Extensions
{
    public static class EntityExtensions
    {
        /// <summary>
        /// Gets the index of the last character of the entity's value in the request.
        /// </summary>
        public static int EndIndex(this IEntity entity)
        {
            // The index is inclusive. For example, Index 4 and Value "kg" give 4 + 2 - 1 = 5. An
            // empty Value gives Index - 1.
            return entity.Index + entity.Value.Length - 1;
        }
    }

    public static class EntryCollectionExtensions
    {
        /// <summary>
        /// Gets a pattern that matches any entry, longest first, not inside another word or number.
        /// </summary>
        public static string GetJoinedWordPattern(this EntryCollection entries)
        {
            return MatchExtensions.WordPattern(EntryPattern.Join("|", entries));
        }

        /// <summary>
        /// Finds the entry whose text (character references decoded) equals the matched text.
        /// </summary>
        internal static Entry Find(this EntryCollection entries, string text)
        {
            // Only the entry's value is HTML-decoded, not the text. The comparison uses the
            // collection's comparer, and the result is null when no entry matches.
            return entries.FirstOrDefault(entry => entries.Comparer.Equals(WebUtility.HtmlDecode(entry.Value), text));
        }
    }
}
