/*
 * Finds percentages written as a number followed by a percentage unit. The percentage entries
 * become a regex fragment inside the plural-number template, which is compiled case-insensitively.
 * CreateEntity then fills a PercentageEntity from each match.
 */
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public sealed class PercentageRecognizer : BaseRegexRecognizer
    {
        private readonly Regex _regex;
        public PercentageRecognizer()
            : base(Sys.Percentage)
        {
            var collection = EntryData.GetPercentage();
            var joinedUnits = ConstructRegexPattern(collection);
            var pattern = string.Format(Patterns.PluralNumber, Patterns.FormattableNumber, joinedUnits);
            _regex = RegexProvider.GetCompiledRegex(pattern, RegexOptions.IgnoreCase);
        }

        public override Regex Regex
        {
            get { return _regex; }
        }

        public override IEntity CreateEntity(Match match)
        {
            // The percentage list is fetched again so FillAmountUnitEntity works against the same
            // entries the pattern was built from.
            var collection = EntryData.GetPercentage();
            var entity = new PercentageEntity();
            Utility.FillAmountUnitEntity(collection, entity, match);
            return entity;
        }
    }
}
