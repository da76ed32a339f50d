/*
 * Recognizes IP addresses with one compiled pattern and wraps each match's text and index in an
 * IpAddressEntity.
 */
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public sealed class IpAddressRecognizer : BaseRegexRecognizer
    {
        private readonly Regex _regex;

        public IpAddressRecognizer()
            : base(Sys.IpAddress)
        {
            _regex = RegexProvider.GetCompiledRegex(Patterns.IpAddress);
        }

        public override Regex Regex
        {
            get { return _regex; }
        }

        public override IEntity CreateEntity(Match match)
        {
            return new IpAddressEntity(match.Value, match.Index);
        }
    }
}
