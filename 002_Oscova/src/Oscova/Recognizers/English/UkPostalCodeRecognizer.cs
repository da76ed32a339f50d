using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Entities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes an UK postal code from input.
    /// </summary>

    public class UkPostalCodeRecognizer : BaseRegexRecognizer
    {
        private readonly Regex regex;

        /// <summary>
        /// Constructs a new instance of UkPostalCodeRecognizer class.
        /// </summary>

        public UkPostalCodeRecognizer() : base(Sys.UkPostalCode)
        {
            // No IgnoreCase option is passed, so matching is case-sensitive unless the pattern
            // itself says otherwise.
            regex = RegexProvider.GetCompiledRegex(Sys.UkPostalCodePattern);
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
            // PostalCodeEntity takes its type as an argument, and that type must stay the same as
            // the one given to the base constructor.
            return new PostalCodeEntity(Sys.UkPostalCode, match.Value, match.Index);
        }
    }
}
