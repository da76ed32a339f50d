/*
 * Normalizes English input text for the bot. The constructor adds two regex filters to the
 * Language's filter collection, so later Normalize calls that apply that collection run them.
 * Normalize first lets Normalizing handlers replace the text. It then applies the Language's
 * filters, splits the text with the Language's tokenizer, strips punctuation from both ends of
 * each token and joins the tokens with the Language's detokenizer. Finally it passes the result
 * through the Normalized handlers before returning it.
 */
using Melrono.Bot.Oscova.Events;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Languages.English
{
    using System;
    using System.Text.RegularExpressions;
    using Common;
    using System.Linq;
    public class EnglishNormalizer : INormalizer
    {
        protected Language Language => _Language;

        private readonly Language _Language;

        /// <summary>
        /// The Normalizer
        /// </summary>
        public EnglishNormalizer(Language language)
        {
            _Language = language;

            var contractionFilter = new Common.Collections.FilterItem(Melrono.Bot.Common.RegexProvider.GetCompiledRegex(@"(?:(?<prev>[^A-Za-z])?'+)(?<contraction>(nott?|n'?t|ve?|l\b|ll|s|m|d|re))?(?::*?\b)", RegexOptions.IgnoreCase), (s) => $" {s.Groups["contraction"].Value}");
            contractionFilter.Name = "Expand Contractions";
            language.Filters.Add(contractionFilter);
            
            // Certain somewhat null words even in REGEX.
            var nullWordsFilter = new Common.Collections.FilterItem(Melrono.Bot.Common.RegexProvider.GetCompiledRegex(@"\b(?:(aloud|anymor|bye|lol|lmao|om|ha)\b ?)+", RegexOptions.IgnoreCase), (s) => s.Groups["otherwords"].Value);
            nullWordsFilter.Name = "Dodged As Collateral Damage";
            language.Filters.Add(nullWordsFilter);
        }

        /// <summary>
        /// Normalizing text to language specific rules.
        /// </summary>
        /// <param name="text">Text to Normalize</param>
        /// <returns>Result</returns>
        public string Normalize(string text)
        {
            var args = new NormalizingEventArgs(text);
            Normalizing?.Invoke(this, args);
            var normalizedText = args.Text;

            OscovaBot.Logger.Info<EnglishTokenizer>($"Normalizing Text With English Language Specific Rules: {text}");

            // Null or empty text skips filtering and tokenizing, so it reaches the Normalized
            // handlers unchanged.
            if(!string.IsNullOrEmpty(normalizedText)) {
                normalizedText = Language.Filters.Apply(normalizedText);
                var words = Language.Tokenizer.Tokenize(normalizedText).ToList();
                for (int i = 0; i < words.Count; i++)
                {
                    // Only leading and trailing punctuation is trimmed; punctuation inside a token
                    // stays.
                    words[i] = words[i].Trim(Language.Punctuations);
                }
                normalizedText = Language.Detokenizer.Detokenize(words);
            }

            OscovaBot.Logger.Info<EnglishTokenizer>($"Detokenized Text After Applying Filters: {normalizedText}");
            // The returned value is read from argsNormalized after the Normalized handlers run,
            // not from normalizedText.
            var argsNormalized = new NormalizedEventArgs(args.Text, normalizedText);
            Normalized?.Invoke(this, argsNormalized);
            return argsNormalized.NormalizedText;
        }

        public event EventHandler<NormalizingEventArgs> Normalizing;
        public event EventHandler<NormalizedEventArgs> Normalized;
    }
}
