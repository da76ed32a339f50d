using System.Text.RegularExpressions;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers
{
    /// <summary>
    /// Base class for regex based intent entity recognition
    /// </summary>
    /// <seealso cref="Melrono.Bot.Oscova.Interfaces.IEntityRecognizer" />
    public class RegexRecognizer : BaseRegexRecognizer
    {
        private readonly Regex _regex;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegexRecognizer" /> class.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="regex">The regex.</param>
        public RegexRecognizer(string entityType, Regex regex) : base(entityType)
        {
            // The regex is stored as given and exposed through Regex. Options such as
            // case-insensitivity must already be set by the caller.
            _regex = regex;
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
            // The entity keeps the whole match text and its start index, and capture groups are
            // ignored. For example, \d+ on "room 42" gives Value "42" and Index 5.
            return new Entity(EntityType, match.Value) { Index = match.Index };
        }
    }
}
