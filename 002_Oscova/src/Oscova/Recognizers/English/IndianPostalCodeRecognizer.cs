/*
 * Recognizes postal codes using the compiled Indian postal-code pattern and wraps each match's
 * text and index in a PostalCodeEntity.
 */
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    [EntityExample("postalcode", "postal_code")]
    public class IndianPostalCodeRecognizer : BaseRegexRecognizer
    {
        private readonly Regex _regex;
        public IndianPostalCodeRecognizer() : base(Sys.IndianPostalCode)
        {
            _regex = RegexProvider.GetCompiledRegex(Patterns.PostalCodeIndia);
        }

        public override Regex Regex
        {
            get { return _regex; }
        }

        public override IEntity CreateEntity(Match match)
        {
            // The entity type is given explicitly and must match the Sys.IndianPostalCode value
            // passed to the base constructor.
            return new PostalCodeEntity(Sys.IndianPostalCode, match.Value, match.Index);
        }
    }
}
