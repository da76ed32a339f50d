namespace Melrono.Bot.Oscova.Collections
{
    /// <summary>
    /// Message texts of the recognizer collection.
    /// </summary>
    internal static class R
    {
        /// <summary>
        /// The format arguments are the recognizer class name, then the entity type.
        /// </summary>
        public const string Recognizer_1_2_Registered = "Recognizer {0} registered for entity type '{1}'.";
        public const string CompositeEntityRecognizer_0_Registered = "Composite entity type '{0}' registered.";
        public const string Duplicate_Composite_Entity = "A composite entity type '{0}' is already registered.";
        public const string Duplicate_Recognizer = "Cannot add {0}: a recognizer for entity type '{1}' already exists.";
        public const string Extracting_Entities_From_Request = "Extracting entities from request '{0}'.";
        public const string Found_Entities_From_Request = "Found {0} entities in the request.";

        // Entity-type prefixes of the user and bot setting recognizers, e.g. "sys.user_name".
        public const string Recognizer_User = Sys.User;
        /// <summary>
        /// LoadType lower-cases the entity type before testing these prefixes, so their values must
        /// be lower-case to ever match.
        /// </summary>
        public const string Recognizer_Bot = Sys.Bot;
    }
}
