using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Entities;
using System.Text.RegularExpressions;
using Melrono.Bot.Common;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes an url from input.
    /// </summary>

    public class UrlRecognizer : BaseRegexRecognizer
    {
        private readonly Regex regex;

        /// <summary>
        /// Constructs a new instance of UrlRecognizer class.
        /// </summary>

        public UrlRecognizer() : base(Sys.Url)
        {
            // Compiled without IgnoreCase, so input letter case is matched exactly as the pattern
            // is written.
            regex = RegexProvider.GetCompiledRegex(Sys.UrlEntity);
        }

        /// <summary>
        /// An abstract method that should be implemented to create a entity based on the processed regex match.
        /// </summary>
        /// <param name="match">The sucessful regex match.</param>
        /// <returns>Returns the constructed entity.</returns>

        public override IEntity CreateEntity(Match match)
        {
            // The entity keeps the matched text unchanged together with its index.
            return new UrlEntity(match.Value, match.Index);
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
    }
}
