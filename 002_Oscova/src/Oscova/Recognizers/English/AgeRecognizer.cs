using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Extensions;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes age and lifetime duration entities.
    /// </summary>
    /// <seealso cref="Melrono.Bot.Oscova.Recognizers.BaseRegexRecognizer" />
    [EntityExample(
        "age", "lifetime"
        )]
    public class AgeRecognizer : BaseRegexRecognizer
    {
        private readonly Regex _regex;

        /// <summary>
        /// Initializes a new instance of the <see cref="AgeRecognizer"/> class.
        /// </summary>
        public AgeRecognizer()
            : base(Sys.Age)
        {
            var entryCollection = EntryData.GetAgeUnits();
            var itemPattern = entryCollection.GetJoinedWordPattern();
            // The optional separator lets the number and the unit be joined directly, by one
            // whitespace character, or by one hyphen.
            var pattern = string.Format(@"{0}(?:\s|-)?{1}", Patterns.FormattableNumber, itemPattern);

            // Built and compiled once per instance. The pattern ignores case, so units match in
            // any casing.
            _regex = RegexProvider.GetCompiledRegex(pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Gets the Regular Expression to identify intent entity
        /// </summary>
        /// <value>
        /// The regular expression.
        /// </value>
        public override Regex Regex
        {
            get { return _regex; }
        }

        /// <summary>
        /// Creates an instance of entity based out of provided regular expression match.
        /// </summary>
        /// <param name="match">The match item identified by this recognizer</param>
        /// <returns></returns>
        public override IEntity CreateEntity(Match match)
        {
            // Must be the same unit collection used to build the pattern, because Parse has to
            // resolve whichever unit the regex matched.
            var entryCollection = EntryData.GetAgeUnits();
            AgeEntity age = new AgeEntity();
            age.Parse(entryCollection, match);
            return age;
        }
    }
}
