/*
 * Finds amounts of time written as a number followed by a time unit. The constructor turns the
 * time-unit entries into a regex fragment and places it in the plural-number template with the
 * formattable number pattern. It then compiles the result case-insensitively.
 */
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    [EntityExample("duration", "timespan", "timeframe", "elapsed")]
    public class DurationRecognizer : BaseRegexRecognizer
    {
        private readonly Regex _regex;
        public DurationRecognizer() : base(Sys.Duration)
        {
            var collection = EntryData.GetTimeUnits();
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
            // The units are fetched again here so the entity is filled against the same time-unit
            // list the pattern was built from.
            var collection = EntryData.GetTimeUnits();
            var entity = new DurationEntity();
            Utility.FillAmountUnitEntity(collection, entity, match);
            return entity;
        }
    }
}
