/*
 * Recognizes phone numbers using the compiled Indian phone-number pattern. The overrides supply
 * that regex and wrap each match's text and index in a PhoneNumberEntity.
 */
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    [EntityExample("telephonenumber", "telephone-number", "linenumber")]
    public sealed class IndianPhoneNumberRecognizer : BaseRegexRecognizer
    {
        private readonly Regex _regex;
        public IndianPhoneNumberRecognizer() : base(Sys.IndianPhoneNumber)
        {
            _regex = RegexProvider.GetCompiledRegex(Patterns.PhoneNumberIndian);
        }

        public override Regex Regex
        {
            get { return _regex; }
        }

        public override IEntity CreateEntity(Match match)
        {
            // PhoneNumberEntity takes its type explicitly, so Sys.IndianPhoneNumber is passed
            // again to keep it in step with the base constructor.
            return new PhoneNumberEntity(Sys.IndianPhoneNumber, match.Value, match.Index);
        }
    }
}
