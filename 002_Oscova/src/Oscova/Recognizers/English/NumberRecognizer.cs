/*
 * Finds numbers in two passes over the request's normalized text and returns them together. Digit
 * matches from the number regex are converted with the bot's language culture. Then
 * EnglishNumberParser evaluates the whole text once and adds at most one more entity from its
 * result.
 */
using System;
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public sealed class NumberRecognizer : IEntityRecognizer
    {
        private readonly OscovaBot _bot;
        private readonly Regex _regex;
        public NumberRecognizer(OscovaBot bot)
        {
            _bot = bot;
            _regex = RegexProvider.GetCompiledRegex(Patterns.NumberPattern);
        }

        public OscovaBot Bot
        {
            get { return _bot; }
        }

        public string EntityType
        {
            get { return Sys.Number; }
        }

        public Regex Regex
        {
            get { return _regex; }
        }

        public EntityCollection Parse(Request request)
        {
            var culture = Bot.Language.Culture;
            var collection = new EntityCollection();
            var matches = request.NormalizedText.Matches(Regex);
            foreach (Match match in matches)
            {
                // Conversion uses the bot's culture, so the decimal and group separators follow
                // that culture. For example, under en-US "1.5" becomes 1.5.
                var value = System.Convert.ToDouble(match.Value, culture);
                var entity = new NumberEntity(match.Value, match.Index, value, culture);
                collection.Add(entity);
            }

            // The parser runs on the full text rather than on each match, so it contributes at
            // most one entity per request, and only when its result is not
            // EnglishNumberResult.Empty.
            var parser = new EnglishNumberParser(request.Bot, request.NormalizedText);
            var result = parser.Evaluate();
            if (result != EnglishNumberResult.Empty)
            {
                var entity = new NumberEntity(result.Phrase, result.Index, result.Value,culture);
                collection.Add(entity);
            }

            return collection;
        }
    }
}
