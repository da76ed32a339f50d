/*
 * Recognizes number sequences with one compiled pattern and wraps each match's text and index in a
 * NumberSequenceEntity.
 */
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public sealed class NumberSequenceRecognizer : BaseRegexRecognizer
    {
        private readonly Regex _regex;
        public NumberSequenceRecognizer()
            : base(Sys.NumberSequence)
        {
            _regex = RegexProvider.GetCompiledRegex(Patterns.NumberSequencePattern);
        }

        public override Regex Regex
        {
            get { return _regex; }
        }

        public override IEntity CreateEntity(Match match)
        {
            // No value is parsed here; the entity holds only the matched text and its position.
            return new NumberSequenceEntity(match.Value, match.Index);
        }
    }
}
