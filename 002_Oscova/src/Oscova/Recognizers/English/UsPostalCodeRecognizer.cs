using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes an UsPostalCode from input.
    /// </summary>
    [EntityExample("zipcode", "zip_code")]
    public class UsPostalCodeRecognizer : BaseRegexRecognizer
    {
        private readonly Regex regex;

        /// <summary>
        /// Constructs a new instance of UsPostalCodeRecognizer class.
        /// </summary>

        public UsPostalCodeRecognizer() : base(Sys.UsPostalCode)
        {
            // The pattern comes from Sys.UsZipCode while the base receives Sys.UsPostalCode as the
            // entity type. The regex is fetched once per instance and reused for every match.
            regex = RegexProvider.GetCompiledRegex(Sys.UsZipCode);
        }

        /// <summary>
        /// Gets regex this will be used to recognizer the entity.
        /// </summary>

        public override Regex Regex
        {
            get
            {
                return regex;
            }
        }

        /// <summary>
        /// An abstract method that should be implemented to create a entity based on the processed regex match.
        /// </summary>
        /// <param name="match">The sucessful regex match.</param>
        /// <returns>Returns the constructed entity.</returns>

        public override IEntity CreateEntity(Match match)
        {
            // match.Index is the offset within the text the regex ran on. Keep it that way so
            // entity positions line up with that text.
            return new PostalCodeEntity(Sys.UsPostalCode, match.Value, match.Index);
        }
    }
}
