using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Represents a SimlBot bot response.
    /// </summary>
    [Serializable]
    [XmlType("response"), DataContract]
    public class BotResponse
    {
        /// <summary>
        ///     An empty bot response.
        /// </summary>
        public static readonly BotResponse Empty;

        /// <summary>
        /// Runs once per type; Empty is a single shared instance, so setting its public properties
        /// changes them for every caller that uses it.
        /// </summary>
        static BotResponse()
        {
            Empty = new BotResponse
            {
                IsEmpty = true
            };
        }

        /// <summary>
        ///     XML element id.
        /// </summary>
        internal int ElementId;

        /// <summary>
        ///     Stores the precondition for defined filter within result.
        /// </summary>
        internal string FilterPrecondition;

        /// <summary>
        ///     Stores the precondition for defined map within result.
        /// </summary>
        internal string MapPrecondition;

        /// <summary>
        ///     Stores the precondition for defined set within result.
        /// </summary>
        internal string SetPrecondition;

        /// <summary>
        /// Duplicates the response.
        /// </summary>
        public BotResponse Clone()
        {
            // The copy shares the same ElementId, so both point at one cached XML string.
            // PatternSequence, PreviousSequence and EventSequence are not copied and start out
            // null.
            return new BotResponse
            {
                Bot = Bot,
                Concept = Concept,
                ConceptType = ConceptType,
                ConceptRepeat = ConceptRepeat,
                Priority = Priority,
                IsEmpty = IsEmpty,
                OutputMessage = OutputMessage,
                ElementId = ElementId,
                Label = Label,
                SetPrecondition = SetPrecondition,
                MapPrecondition = MapPrecondition,
                FilterPrecondition = FilterPrecondition
            };
        }

        #region Constructors

        /// <summary>
        /// Priority is kept as a string, and "1" is used when the element gives none. The
        /// preconditions stay null on this path, which HasPreconditions treats the same as empty.
        /// </summary>
        internal BotResponse()
        {
            Label = string.Empty;
            IsEmpty = false;
            ConceptType = ConceptType.Public;
            Priority = "1";
        }

        internal BotResponse(XElement element, string concept, SimlBot bot, ConceptType conceptType, bool conceptRepeat)
            : this()
        {
            Bot = bot;
            if (element == null)
                throw new ArgumentNullException(nameof(element), "Response element cannot be null.");

            // Read all four attributes before anything is added to the element.
            var keyAttribute = element.Attribute(XmlSchemaString.KEY);
            var flagAttribute = element.Attribute(XmlSchemaString.FLAG);
            var priorityAttribute = element.Attribute(XmlSchemaString.PRIORITY);
            var requiredAttribute = element.Attribute(XmlSchemaString.REQUIRED);

            // Key and flag are added as child elements of the caller's element, so the cached XML
            // holds them both as attributes and as children.
            if (keyAttribute != null)
                element.Add(new XElement(XmlSchemaString.KEY, keyAttribute.Value));
            if (flagAttribute != null)
                element.Add(new XElement(XmlSchemaString.FLAG, flagAttribute.Value));
            // A priority attribute wins over a required attribute. With neither, the default "1"
            // stays.
            if (priorityAttribute != null)
                Priority = priorityAttribute.Value;
            else if (requiredAttribute != null)
                Priority = requiredAttribute.Value;

            // Only the serialized text is cached. This must run after the children above are
            // added, or the cached XML would lack them.
            ElementId = bot.CacheManager.Add(element.ToString());
            Concept = concept;
            ConceptType = conceptType;
            ConceptRepeat = conceptRepeat;
            SetPrecondition = string.Empty;
            MapPrecondition = string.Empty;
            FilterPrecondition = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Priority of the response.
        /// </summary>
        public string Priority { get; private set; }

        /// <summary>
        ///     Bot that created the response.
        /// </summary>
        public SimlBot Bot { get; set; }

        /// <summary>
        ///     Returns the content element for this bot response.
        /// </summary>
        public XElement Element
        {
            get
            {
                // Each read parses the cached text again, so edits to the returned element are
                // never kept. If there is no Bot or no cached entry, a new empty "xml" element is
                // returned.
                var xml = Bot?.CacheManager.GetValue<string>(ElementId);
                if (xml == null)
                    return new XElement("xml");
                return XElement.Parse(xml);
            }
        }

        /// <summary>
        ///     Returns the final concept for this bot response.
        /// </summary>
        public string Concept { get; set; }

        /// <summary>
        ///     Returns the final concept type for this bot response.
        /// </summary>
        public ConceptType ConceptType { get; set; }

        /// <summary>
        ///     Checks the definition of the concept of this bot response whether it allows repeating the content.
        /// </summary>
        public bool ConceptRepeat { get; set; }

        /// <summary>
        ///     A label associated with this bot response.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        ///     True if this bot response has a label.
        /// </summary>
        public bool HasLabel => !string.IsNullOrEmpty(Label);

        /// <summary>
        ///     True if this bot response is empty.
        /// </summary>
        public bool IsEmpty { get; private set; }

        /// <summary>
        /// Text that will be used in the SimlBot chat result.
        /// </summary>
        public string OutputMessage { get; set; }

        /// <summary>
        /// Gets or sets the pattern words and wildcards the last match took.
        /// </summary>
        public string PatternSequence { get; set; }

        /// <summary>
        /// Gets or sets the previous (that) words and wildcards the last match took.
        /// </summary>
        public string PreviousSequence { get; set; }

        /// <summary>
        /// Gets or sets the event words the last match took.
        /// </summary>
        public string EventSequence { get; set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Return the if response has precondition data.
        /// </summary>
        /// <returns>True if the response has set precondition data.</returns>
        internal bool HasPreconditions()
        {
            // Only the set precondition counts. Map or filter preconditions on their own return
            // false.
            return !string.IsNullOrEmpty(SetPrecondition);
        }

        /// <summary>
        /// True for a response loaded from SIML (not one made up by the bot, such as a repeat notice).
        /// </summary>
        internal bool IsShared()
        {
            // Responses built by CreateFromOutputMessage or CreateEmpty never get a Bot, so they
            // are never shared.
            return Bot != null;
        }

        internal static BotResponse CreateFromOutputMessage(SimlBot bot)
        {
            string outputMessage;
            // If the setting is missing, the response falls back to an empty one that carries the
            // general error message.
            if (bot.Settings.TryGetValue(XmlSchemaString.OUPUTMESSAGE, out outputMessage))
            {
                return new BotResponse { OutputMessage = outputMessage };
            }
            else
            {
                return CreateEmpty(bot);
            }
        }

        /// <returns>An empty response.</returns>
        internal static BotResponse CreateEmpty(SimlBot bot)
        {
            // IsEmpty is true even though OutputMessage may hold text. ElementId stays 0.
            return new BotResponse { OutputMessage = bot.Settings.GetValue(XmlSchemaString.GENERRORMESSAGE), IsEmpty = true };
        }

        #endregion
    }
}
