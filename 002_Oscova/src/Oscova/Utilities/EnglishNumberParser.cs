/*
 * Turns number words in a sentence into a numeric value. Evaluate splits the sentence with the
 * bot's language tokenizer and looks up each token in four case-insensitive word tables. It builds
 * up units and multipliers until the first run of number words ends. The matched tokens are joined
 * again with the bot's detokenizer and found in the original sentence, giving an
 * EnglishNumberResult with a value, a phrase and a start index. The last successful result sits in
 * a static field shared by every parser instance and is reused when the same sentence is evaluated
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Utilities
{
    /// <summary>
    /// Parses a number from a given String
    /// </summary>
    public class EnglishNumberParser
    {
        /// <summary>
        /// This field is shared across all instances and holds only the latest successful result. A
        /// stored result is matched to a new call by sentence text alone, not by bot.
        /// </summary>
        private static EnglishNumberResult cached;
        private readonly Dictionary<string, int> onesTable;
        private readonly Dictionary<string, int> tensTable;
        private readonly Dictionary<string, int> aboveTenTable;
        private readonly Dictionary<string, int> modifiers;

        private readonly OscovaBot _bot;
        private readonly string sentence;

        public EnglishNumberParser(OscovaBot bot, string sentence)
        {
            this._bot = bot;
            this.sentence = sentence;
            // Every table uses OrdinalIgnoreCase, so token case does not matter. A duplicate key
            // in any initializer would throw when the parser is constructed.
            onesTable = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
            {
                { "Zero", 0 },{ "One", 1 },
                { "Two", 2 },{ "Twee", 2 },
                { "Three", 3 },{ "Drie", 3 },
                { "Vier", 4 },{ "Four", 4 },
                { "Five", 5 },{ "Vijf", 5 },
                { "Sis", 6 },{ "Six", 6 },
                { "Seven", 7 },{ "Sewe", 7 },
                { "Eight", 8 },{ "Agt", 8 },
                { "Nege", 9 },{ "Nine", 9 },
            };

            tensTable = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
            {
                { "Tien", 10 },{ "Ten", 10 },
                { "Twintig", 20 },{ "Twenty", 20},
                { "Dertig", 30 },{ "Thirty", 30 },
                { "Viertig", 40 },{ "Forty", 40 },
                { "Vyftig", 50 },{ "Fifty", 50 },
                { "Sestig", 60 },{ "Sixty", 60 },
                { "Seventig", 70 },{ "Seventy", 70 },
                { "Tagtig", 80 },{ "Eighty", 80 },
                { "Negentig", 90 },{ "Ninety", 90 },
            };

            aboveTenTable = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
            {
                { "Elf", 11 },{ "Eleven", 11 },
                { "Twaalf", 12 },{ "Twelve", 12 },
                { "Dertien", 13 },{ "Thirteen", 13 },
                { "Veertien", 14 },{ "Fourteen", 14 },
                { "Vyftien", 15 },{ "Fifteen", 15 },
                { "Sestien", 16 },{ "Sixteen", 16 },
                { "Sewentien", 17 },{ "Seventeen", 17 },
                { "Agtien", 18 },{ "Eighteen", 18 },
                { "Negentien", 19 },{ "Nineteen", 19 },
            };

            // Modifier values multiply the running multiplier rather than adding to it, so
            // modifiers in a row compound: hundred then thousand gives 100000.
            modifiers = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
            {
                { "Honderd", 100 },{ "Hundred", 100 },
                { "Duisend", 1000 },{ "Thousand", 1000 },
                { "Miljoen", 1000000 },{ "Million", 1000000 },
                { "Miljard", 1000000000 },{ "Billion", 1000000000 },
                { "Honderdduisend", 100000 },
                { "Tiendui", 10000000 },
            };
        }

        public Dictionary<string, int> OnesTable => onesTable;

        public Dictionary<string, int> TensTable => tensTable;

        public Dictionary<string, int> AboveTenTable => aboveTenTable;

        public Dictionary<string, int> Modifiers => modifiers;

        /// <summary>
        /// Returns parent bot instance
        /// </summary>
        public OscovaBot Bot => _bot;

        /// <summary>
        /// Returns the sentence that was used to parse
        /// </summary>
        public string Sentence => sentence;

        /// <summary>
        /// Evaluates the specified sentence and returns the result
        /// </summary>
        /// <returns>EnglishNumberResult</returns>
        public EnglishNumberResult Evaluate()
        {
            // Cached
            if ((cached != null) &&
                (cached.Sentence == Sentence))
                return cached;


            EnglishNumberResult result = null;
            var tokensToProcess = _bot.Language.Tokenizer.Tokenize(Sentence);
            // total holds finished groups and subtotal is the group being built. multiplier is the
            // scale applied to that group once a non-modifier word follows or the input ends.
            long total = 0;
            long subtotal = 0;
            long multiplier = 1;

            // These are the positions of every token counted as part of the number. Only the first
            // and last are used later to cut out the phrase.
            var index = new List<int>();
            for (int i = 0; i < tokensToProcess.Count; i++)
            {
                var token = tokensToProcess[i];

                if (Modifiers.TryGetValue(token, out int value))
                {
                    // A bare modifier such as "hundred" with nothing before it counts as one of
                    // it, giving 100.
                    if (subtotal == 0 && multiplier == 1)
                        subtotal = 1;
                    multiplier *= value;
                    index.Add(i);
                }
                else
                {
                    // A number word after a modifier closes the group. Trace "two hundred thirty":
                    // two sets subtotal to 2, hundred sets multiplier to 100, and thirty moves 200
                    // into total and restarts, so the final value is 200 + 30 = 230.
                    if (multiplier > 1)
                    {
                        // Pickup Subtotals
                        total += subtotal * multiplier;
                        multiplier = 1;
                        subtotal = 0;
                    }

                    // test for ones:
                    if (OnesTable.TryGetValue(token, out value))
                    {
                        subtotal += value;
                        index.Add(i);
                    }
                    else if (AboveTenTable.TryGetValue(token, out value))
                    {
                        subtotal += value;
                        index.Add(i);
                    }
                    else if (TensTable.TryGetValue(token, out value))
                    {
                        subtotal += value;
                        index.Add(i);
                    }
                    else if ((token.Equals(",", StringComparison.OrdinalIgnoreCase) == false) &&
                            (index.Count > 0))
                    {
                        // Once a number has started, the loop stops at the first token that is
                        // neither a number word nor a comma. Unknown words before the first number
                        // are skipped, and commas never end the run.
                        break;
                    }
                }
            }

            if (index.Count > 0)
            {
                List<string> parts = new List<string>();
                // Every token from the first match to the last is taken, so commas between number
                // words stay in the phrase.
                for (int i = index.First(); i <= index.Last(); i++)
                {
                    parts.Add(tokensToProcess[i]);
                }

                var phrase = Bot.Language.Detokenizer.Detokenize(parts);
                // This folds in the group that is still open. With "two thousand five hundred",
                // total is 2000 and subtotal 5 times multiplier 100 adds 500, giving 2500.
                var value = total + subtotal * multiplier;
                // Index comes from matching the detokenized phrase as whole words in the original
                // sentence, ignoring case. An unsuccessful match reports index 0.
                result = new EnglishNumberResult()
                {
                    Sentence = Sentence,
                    Phrase = phrase,
                    Value = value,
                    Index = Regex.Match(Sentence, $@"\b{Regex.Escape(phrase)}\b", RegexOptions.IgnoreCase).Index,
                };
                cached = result;
                return result;
            }

            // When no number word was found, the shared Empty instance is returned and the cache
            // is left as it was.
            return EnglishNumberResult.Empty;
        }
    }

    /// <summary>
    /// Defines a number parse result
    /// </summary>
    public class EnglishNumberResult
    {
        private string sentence;
        private long number;
        private int index;
        private string phrase;

        /// <summary>
        /// This shared default result has value 0, index 0 and an empty phrase and sentence.
        /// Evaluate returns this same instance whenever no number word is found.
        /// </summary>
        public static readonly EnglishNumberResult Empty;

        static EnglishNumberResult()
        {
            Empty = new EnglishNumberResult();
        }

        public EnglishNumberResult()
        {
            Value = 0;
            Index = 0;
            Phrase = string.Empty;
            Sentence = string.Empty;
        }

        /// <summary>
        /// Evaluate compares this value with the current sentence to decide whether the cached
        /// result applies.
        /// </summary>
        internal string Sentence { get => sentence; set => sentence = value; }

        /// <summary>
        /// Gets the number parsed value
        /// </summary>
        public long Value { get => number; set => number = value; }

        /// <summary>
        /// Gets the starting index in the input sentence
        /// </summary>
        public int Index { get => index; set => index = value; }

        /// <summary>
        /// Gets the parsed phrase
        /// </summary>
        public string Phrase {  get => phrase; set => phrase = value; }

        /// <summary>
        /// Gets whether the parsed value contains some kind of ordination.
        /// </summary>
        public bool IsOrdinal {
            get
            {
                // A suffix counts only when a digit sits right before it, so "21st" is ordinal
                // while "first", or a phrase that is just "th", is not.
                var ordinators = new string[] { "th", "nd", "rd", "st", };
                foreach (var ord in ordinators)
                {
                    if (Phrase.EndsWith(ord, StringComparison.OrdinalIgnoreCase) && Phrase.Length > ord.Length && char.IsDigit(Phrase[Phrase.Length - ord.Length - 1]))
                        return true;
                }
                return false;
            }
        }
    }
}
