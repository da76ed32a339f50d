using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Delegates;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers
{
    /// <summary>
    /// Recognizes entities based on a function.
    /// </summary>
    /// <seealso cref="Melrono.Bot.Oscova.Interfaces.IEntityRecognizer" />
    public class FunctionalRecognizer : IEntityRecognizer
    {
        private readonly string _type;
        private readonly EntityExtractor _extractor;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionalRecognizer" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="extractor">The extractor.</param>
        public FunctionalRecognizer(string type, EntityExtractor extractor)
        {
            // Neither argument is checked here. A null extractor only fails when Parse invokes it.
            _type = type;
            _extractor = extractor;
        }

        /// <summary>
        /// Gets the type of the current intent entity.
        /// </summary>
        /// <value>
        /// The entity type.
        /// </value>
        public string EntityType
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the intent entity extractor handles this whole operation.
        /// </summary>
        /// <value>
        /// The extractor.
        /// </value>
        public EntityExtractor Extractor
        {
            get { return _extractor; }
        }

        /// <summary>
        /// Parses the specified message for relevant intent entities.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public EntityCollection Parse(Request request)
        {
            // All recognition is delegated to the extractor, and its result is returned as is,
            // including null. No baking, ordering or entry lookup applies to this recognizer.
            return Extractor(request);
        }
    }
}
