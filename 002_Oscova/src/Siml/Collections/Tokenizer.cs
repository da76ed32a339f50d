/*
 * Splits a list of strings by one rule (a literal separator, a whole word surrounded by
 * whitespace, or a regular expression), then trims every resulting piece.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml.Collections
{
    public class Tokenizer : ITokenizer
    {
        private readonly TokenizerType _type;
        private readonly string _value;

        public Tokenizer(TokenizerType type, string value)
        {
            _type = type;
            _value = value;
        }

        public TokenizerType Type => _type;
        public string Value => _value;

        /// <summary>
        /// Each input string is split on its own and its pieces are appended in input order, so the
        /// output can be longer than the input.
        /// </summary>
        public List<string> Tokenize(List<string> sourceList)
        {
            var result = new List<string>();
            foreach (var s in sourceList)
            {
                switch (Type)
                {
                    case TokenizerType.Text:
                        // Empty pieces are dropped only in this branch.
                        result.AddRange(s.Split(new[] {Value}, System.StringSplitOptions.RemoveEmptyEntries));
                        break;
                    case TokenizerType.Word:
                        // The captured group makes Regex.Split keep the matched word as its own
                        // piece, which the loop then drops; for Value "and", "tea and coffee"
                        // gives "tea", "and", "coffee" and then "tea", "coffee".
                        var pattern = string.Format(@"\s({0})\s", Regex.Escape(Value));
                        var words = Regex.Split(s, pattern);
                        foreach (var word in words)
                        {
                            if (!word.Equals(Value, System.StringComparison.OrdinalIgnoreCase))
                            {
                                result.Add(word);
                            }
                        }
                        break;
                    case TokenizerType.Regex:
                        var splits = Regex.Split(s, Value);
                        foreach (var split in splits)
                        {
                            if (!split.Equals(Value, System.StringComparison.OrdinalIgnoreCase))
                            {
                                result.Add(split);
                            }
                        }
                        break;
                }
            }
            // Trimming happens after splitting, so the whitespace left around a Text separator is
            // removed here.
            return result.Select(s => s.Trim()).ToList();
        }
    }
}
