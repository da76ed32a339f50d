using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes an UsPhoneNumber from input.
    /// </summary>
    [EntityExample("phonenumber", "phone_number")]
    public class UsPhoneNumberRecognizer : BaseRegexRecognizer
    {
        private readonly Regex regex;

        /// <summary>
        /// Constructs a new instance of UsPhoneNumberRecognizer class.
        /// </summary>

        public UsPhoneNumberRecognizer() : base(Sys.UsPhoneNumber)
        {
            // The pattern is compiled once per recognizer and cached here, so every Regex read
            // returns the same instance.
            regex = RegexProvider.GetCompiledRegex(Sys.UsPhoneNumberPattern);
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
        /// Creates a entity based on the processed regex match.
        /// </summary>
        /// <param name="match">The sucessful regex match(es).</param>
        /// <returns>Returns the constructed entity.</returns>

        public override IEntity CreateEntity(Match match)
        {
            // The entity holds the whole matched text. Its index is the zero-based character
            // offset where the match starts in the input.
            return new PhoneNumberEntity(Sys.UsPhoneNumber, match.Value, match.Index);
        }
    }
}
