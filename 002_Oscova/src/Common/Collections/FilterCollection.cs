using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Melrono.Bot.Oscova;
using Melrono.Bot.Siml;

namespace Melrono.Bot.Common.Collections
{
    /// <summary>
    /// Custom class to define filters.
    /// </summary>
    /// <seealso cref="System.Collections.ObjectModel.Collection{Melrono.Bot.Common.Collections.FilterItem}" />
    public class FilterCollection : Collection<FilterItem>
    {
        /// <summary>
        /// This is null when the public constructor is used. The parent-filter fallback in Apply is
        /// then never taken.
        /// </summary>
        private readonly SimlBot _bot;

        public FilterCollection()
        {
        }

        internal FilterCollection(SimlBot bot)
        {
            _bot = bot;
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.ObjectModel.Collection`1"></see>.
        /// </summary>
        /// <param name="filterName">Filter name to remove from the collection.</param>
        /// <returns>
        /// true if item is successfully removed; otherwise, false. This method also returns false if item was not found in the original <see cref="T:System.Collections.ObjectModel.Collection`1"></see>.
        /// </returns>
        public bool Remove(string filterName)
        {
            var matchingFilter = default(FilterItem);

            foreach (var filter in this)
            {
                // Unnamed filters are skipped, so they can only be removed through the base
                // Remove(FilterItem).
                if (string.IsNullOrEmpty(filter.Name))
                    continue;

                // Names match case-insensitively, and only the first matching filter is removed.
                if (filter.Name.Equals(filterName, System.StringComparison.OrdinalIgnoreCase))
                {
                    matchingFilter = filter;
                    break;
                }
            }

            if (matchingFilter != null)
                return base.Remove(matchingFilter);

            return false;
        }

        /// <summary>
        /// Adds a filter that normalizes words with a different word.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="output">The output.</param>
        public void AddWordFilter(string input, string output)
        {
            var item = new FilterItem(FilterType.Word, input, output);
            Add(item);
        }

        /// <summary>
        /// Adds a filter that normalizes a sentence or word with a different sentence.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="output">The output.</param>
        public void AddTextFilter(string input, string output)
        {
            var item = new FilterItem(FilterType.Text, input, output);
            Add(item);
        }

        /// <summary>
        /// Adds a filter that normalizes words with a different word that a match evaluator calculates.
        /// </summary>
        /// <param name="regex">The regex.</param>
        /// <param name="matchEvaluator">The match evaluator.</param>
        public void AddRegexFilter(Regex regex, MatchEvaluator matchEvaluator)
        {
            var item = new FilterItem(regex, matchEvaluator);
            Add(item);
        }

        /// <summary>
        /// Applies the filters in this collection to the given text and returns the normalized text.
        /// </summary>
        /// <param name="text">The text to apply the filters to.</param>
        /// <returns>The normalized string produced by applying the available filters in this collection using the given
        /// text.</returns>
        public string Apply(string text)
        {
            OscovaBot.Logger.Trace<FilterCollection>($"Attempting to apply filters for test: {text} ..");
            // The parent's filters are used only while this collection is empty. Once a single
            // local filter exists, the parent's filters are ignored entirely rather than merged.
            if (Count == 0 && _bot != null && _bot.HasParent && _bot.Configuration.UseParentFilters)
            {
                return _bot.Parent.Filters.Apply(text);
            }

            var output = text;

            // Filters run in insertion order, and each one sees the previous one's output. With
            // "a"→"b" added before "b"→"c", the input "a" ends as "c".
            foreach (var filter in this)
            {
                // Word and Text filters replace matches with a fixed Output. Regex filters compute
                // each replacement through their evaluator.
                if (filter.Type != FilterType.Regex)
                    output = filter.Regex.Replace(output, filter.Output);
                else
                    output = filter.Regex.Replace(output, filter.Evaluator);
            }

            return output;
        }
    }
}
