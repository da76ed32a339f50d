using System;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Common.Collections
{
    /// <summary>
    /// Defines a single filter item for <see cref="FilterCollection"/>.
    /// </summary>
    public class FilterItem
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterItem" /> class.
        /// </summary>
        /// <param name="type">The type of the filter.</param>
        /// <param name="input">The input.</param>
        /// <param name="output">The output.</param>
        public FilterItem(FilterType type, string input, string output)
        {
            Type = type;
            Input = input;
            Output = output;

            // Escaping makes the input match literally, so "a.b" matches only that text and not
            // "axb". A null Input throws here.
            var escapedInput = Regex.Escape(Input);

            // Only Word and Text build a pattern. Any other type leaves Regex null and the item
            // has no pattern to match with.
            switch (Type)
            {
                case FilterType.Word:
                    // Matches case-insensitively between word boundaries. An input that starts or
                    // ends with a non-word character, such as "+", needs a word character beside
                    // it for \b to match.
                    Regex = RegexProvider.GetCompiledRegex($@"\b{escapedInput}\b", RegexOptions.IgnoreCase);
                    break;
                case FilterType.Text:
                    // Same as Word except the input is captured as group 1.
                    Regex = RegexProvider.GetCompiledRegex($@"\b({escapedInput})\b", RegexOptions.IgnoreCase);
                    break;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterItem" /> class.
        /// </summary>
        /// <param name="regex">The text pattern to match in <see cref="FilterType.Regex"/> filter <see cref="FilterType"/>.</param>
        /// <param name="matchEvaluator">The match evaluator that evalates matches for <see cref="FilterType.Regex"/> filter type.</param>
        public FilterItem(Regex regex, MatchEvaluator matchEvaluator)
        {
            // This constructor leaves Input and Output null.
            Type = FilterType.Regex;
            Regex = regex;
            Evaluator = matchEvaluator;
        }

        #endregion


        /// <summary>
        /// Gets or sets the name of this filter.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the input for non <see cref="FilterType.Regex"/> filter <see cref="FilterType"/>.
        /// </summary>
        public string Input { get; }

        /// <summary>
        /// Gets the output text for non <see cref="FilterType.Regex"/> filter types.
        /// </summary>
        public string Output { get; }

        /// <summary>
        /// Gets filter type, can be either <see cref="FilterType"/> or <see cref="FilterType.Regex"/>.
        /// </summary>
        public FilterType Type { get; }

        /// <summary>
        /// Gets the compiled regular expression only if <see cref="Type"/> is <see cref="FilterType.Regex"/>.
        /// </summary>
        public Regex Regex { get; }

        /// <summary>
        /// Gets the match evaluator, only if <see cref="Type"/> is <see cref="FilterType.Regex"/>.
        /// </summary>
        public MatchEvaluator Evaluator { get; }
    }
}
