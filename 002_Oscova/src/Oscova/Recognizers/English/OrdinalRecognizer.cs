/*
 * Finds ordinal numbers in the request's normalized text in two passes. The case-insensitive
 * sequential-number regex yields entities whose value comes from its "value" group.
 * EnglishNumberParser then evaluates the whole text once and adds a single entity if its result is
 * flagged as ordinal.
 */
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public class OrdinalRecognizer : IEntityRecognizer
    {
        private readonly Regex _regex;
        public OrdinalRecognizer()
        {
            _regex = RegexProvider.GetCompiledRegex(Patterns.SequentialNumber, RegexOptions.IgnoreCase);
        }

        public string EntityType
        {
            get { return Sys.Ordinal; }
        }

        public Regex Regex
        {
            get { return _regex; }
        }

        public EntityCollection Parse(Request request)
        {
            var collection = new EntityCollection();
            var matches = request.NormalizedText.Matches(Regex);
            foreach (Match match in matches)
            {
                int value;
                // A match whose "value" group does not parse as an int is skipped, for example an
                // empty group or digits beyond int range. If the group holds "21", the entity gets
                // 21.
                if (!int.TryParse(match.Groups["value"].Value, out value)) continue;
                var entity = new OrdinalEntity(match.Value, match.Index, value);
                collection.Add(entity);
            }

            var parser = new EnglishNumberParser(request.Bot, request.NormalizedText);
            var result = parser.Evaluate();
            // A non-empty parser result that is not ordinal is ignored, so plain number words do
            // not become ordinals here.
            if (result != EnglishNumberResult.Empty 
                && result.IsOrdinal)
            {
                // result.Value is cast to int, which drops any fractional part.
                var entity = new OrdinalEntity(result.Phrase, result.Index, (int)result.Value);
                collection.Add(entity);
            }

            return collection;
        }
    }
}
