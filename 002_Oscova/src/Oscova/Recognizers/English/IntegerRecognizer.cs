/*
 * Matches numbers with the shared number pattern and keeps only those that convert to a whole
 * value no larger than int.MaxValue, turning each into an IntegerEntity.
 */
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Utilities.Extensions;


namespace Melrono.Bot.Oscova.Recognizers.English
{
    [EntityExample("integer")]
    public sealed class IntegerRecognizer : BaseRegexRecognizer
    {
        private readonly Regex _regex;
        public IntegerRecognizer()
            : base(Sys.Integer)
        {
            _regex = RegexProvider.GetCompiledRegex(Patterns.NumberPattern);
        }

        public override Regex Regex
        {
            get { return _regex; }
        }

        public override IEntity CreateEntity(Match match)
        {
            // The text is parsed as a double with the invariant culture, so "." is the decimal
            // separator whatever the bot's culture. The value must be at most int.MaxValue
            // (2147483647) and pass IsWholeNumber.
            var doubleNumber = System.Convert.ToDouble(match.Value, System.Globalization.CultureInfo.InvariantCulture);
            if (doubleNumber <= int.MaxValue
                && doubleNumber.IsWholeNumber())
            {
                var integerNumber = System.Convert.ToInt32(doubleNumber);
                return new IntegerEntity(match.Value, match.Index, integerNumber);
            }

            // No entity is produced for such a match; for example "3000000000" exceeds
            // int.MaxValue and ends up here.
            return null;
        }
    }
}
