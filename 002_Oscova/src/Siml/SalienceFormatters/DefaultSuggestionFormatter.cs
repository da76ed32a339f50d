using System;
using System.Linq;
using Melrono.Bot.Siml.Collections;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml.SalienceFormatters
{
    /// <summary>
    /// One suggested example a line, best first.
    /// </summary>
    public class DefaultSuggestionFormatter : ISuggestionFormatter
    {
        public string Format(Suggestion suggestion)
        {
            // Keeps the suggestion's order. An empty suggestion gives an empty string.
            return string.Join(Environment.NewLine, suggestion.Select(result => result.Example.Pattern));
        }
    }
}
