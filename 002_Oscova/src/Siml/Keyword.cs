using Melrono.Bot.Siml.Graph;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Markers of the query and model trees, and the names of the settings a request exposes.
    /// </summary>
    internal static class Keyword
    {
        /// <summary>
        /// Shared instances are added to every saved path. Their keys must match the markers in the
        /// query tree built for requests, or paths will never match.
        /// </summary>
        public static readonly Token COMPATIBILITY_NORMAL = new Token { Type = TokenType.Pattern, Key = "<pattern>" };
        public static readonly Token COMPATIBILITY_EVENT = new Token { Type = TokenType.Event, Key = "<event>" };
        public static readonly Token DUMMY_THAT_REFERENCE = new Token { Type = TokenType.Previous, Key = Symbols.That };
        /// <summary>
        /// The topic marker uses the key "&lt;condition&gt;" with the Concept token type.
        /// </summary>
        public static readonly Token DUMMY_TOPIC_REFERENCE = new Token { Type = TokenType.Concept, Key = "<condition>" };

        /// <summary>
        /// In a path, * stands for any previous message or any concept.
        /// </summary>
        public const string STAR = "*";
        public const string TOPIC = SettingNames.Topic;
        public const string COMPATIBILITY_MESSAGE_TYPE = "messagetype";
        public const string COMPATIBILITY_SHOW_DETAILS = "showdetails";
        public const string COMPATIBILITY_SHOW_PROCESSING = "showprocessing";

        public const string SIML_NAMESPACE = "urn:melrono:siml";
        public const string X_NAMESPACE = "urn:melrono:siml:x";
        public const string O_NAMESPACE = "urn:melrono:siml:o";
        public const string THINK_NAMESPACE = "urn:melrono:siml:think";
    }

    /// <summary>
    /// Names of the classic SIML document roots, of the response a repeat holds and of the repeat settings.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Root and value element names come from the common constants, so the two libraries agree
        /// on them.
        /// </summary>
        public const string Siml = Common.Constants.ElementNames.Root;
        public const string Content = Common.Constants.ElementNames.Value;
        public const string Repeat = "repeat";
        public const string RepeatPattern = "repeatpattern";
        public const string RepeatCount = "repeatcount";
        public const string RepeatConceptCount = "repeatconceptcount";
    }

    /// <summary>
    /// Attribute names on a response element and the settings that hold fixed answers.
    /// </summary>
    internal static class XmlSchemaString
    {
        public const string KEY = "key";
        public const string FLAG = "flag";
        public const string PRIORITY = "priority";
        public const string REQUIRED = "required";
        public const string EMOTION = "emotion";
        public const string OUPUTMESSAGE = "outputmessage";
        public const string GENERRORMESSAGE = "errormessage";
    }
}
