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
    public abstract class BaseRegexRecognizer : IEntityRecognizer
    {
        /// <summary>
        /// Set once in the constructor and exposed unchanged as EntityType.
        /// </summary>
        private readonly string _type;

        /// <summary>
        /// Gets the Regular Expression to identify intent entity
        /// </summary>
        /// <value>
        /// The regular expression.
        /// </value>
        public abstract Regex Regex { get; }

        /// <summary>
        /// Creates an instance of entity based out of provided regular expression match.
        /// </summary>
        /// <param name="match">The match item identified by this recognizer</param>
        /// <returns></returns>
        public abstract IEntity CreateEntity(Match match);

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRegexRecognizer"/> class.
        /// </summary>
        /// <param name="type">The type of the entity to be recognized.</param>
        protected BaseRegexRecognizer(string type)
        {
            _type = type;
        }

        /// <summary>
        /// Gets the type of the current intent entity.
        /// </summary>
        /// <value>
        /// The entity type.
        /// </value>
        public string EntityType => _type;

        /// <summary>
        /// Parses the specified message for relevant intent entities.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public EntityCollection Parse(Request request)
        {
            EntityCollection entities = new EntityCollection();

            // Matches are visited in the order MatchAll returns them, and the resulting entities
            // keep that order.
            foreach (Match match in request.NormalizedText.MatchAll(Regex))
            {
                var entity = CreateEntity(match);
                // A null from CreateEntity drops the match, which lets subclasses reject text the
                // regex accepted. When no match survives, an empty collection is returned, never
                // null.
                if (entity != null) entities.Add(entity);
            }

            return entities;
        }

        /// <summary>
        /// Joins the entries into the alternation of units for an amount-with-unit pattern.
        /// </summary>
        protected static string ConstructRegexPattern(EntryCollection entries) => EntryPattern.Join("|", entries);

        /// <summary>
        /// Sets value, index, amount and canonical unit of the entity from the match.
        /// </summary>
        protected static void SetEntityProperties(EntryCollection entries, AmountUnitEntity entity, Match match)
            => Utilities.Utility.FillAmountUnitEntity(entries, entity, match);
    }
}
