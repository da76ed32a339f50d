using System;
using System.Collections.Generic;
using System.Reflection;
using Melrono.Bot.Siml;

namespace Melrono.Bot.Common
{
    /// <summary>
    /// Static helper class that defines SIML tag names as constants.
    /// </summary>
    public static class SimlTags
    {
        #region Internal Constants

        /// <summary>
        /// Internal and ending in "Tag", so the reflection scan leaves it out of every list.
        /// GetRuntimeFields also returns non-public fields, so the suffix is what excludes it.
        /// </summary>
        internal const string LicenseEnquiryTag = @"\LicenseEnquiry";

        #endregion

        #region Reserved Words (Data Collections)

        /// <summary>
        /// Filled once by the static constructor. The four reflection lists are created before the
        /// scan, so they exist even when the scan throws.
        /// </summary>
        private static readonly List<string> _knownTags;

        /// <summary>
        /// Get a list of all defined SIML tags (<c>SimlTags</c> constants that are valid SIML tags).
        /// </summary>
        /// <remarks>
        /// All SIML tags that are not marked as deprecated (by argument attribute to this constant) are added. This
        /// code uses reflection to dynamically generate the list of SIML tags and behaves accordingly when new Known
        /// Tags are added.
        /// </remarks>
        public static List<string> KnownTags
        {
            // Returns the shared list itself, not a copy, so an entry a caller adds or removes is
            // seen by every later reader. Entry order follows GetRuntimeFields, which does not
            // promise declaration order.
            get { return _knownTags; }
        }

        /// <summary>
        /// Holds the values of fields whose names end in "Attribute". A value such as "Concept" can
        /// therefore sit here and in KnownTags at once.
        /// </summary>
        private static readonly List<string> _knownAttributes;

        /// <summary>
        /// Get a list of all defined SIML attributes (<c>SimlTags</c> constants that are valid SIML attributes).
        /// </summary>
        /// <remarks>
        /// All SIML attributes that are not marked as deprecated (by argument attribute to this constant) are added.
        /// </remarks>
        public static List<string> KnownAttributes
        {
            get { return _knownAttributes; }
        }

        /// <summary>
        /// Keyed by the constant's value, with the DeprecatedTagAttribute message as the value. Two
        /// deprecated constants with the same value would make Add throw and end the scan.
        /// </summary>
        private static readonly Dictionary<string, string> _deprecatedTags;

        /// <summary>
        /// Gets a list of Deprecated SIML Tags. Specially suited to identify deprecated tags and the
        /// message display with it.
        /// </summary>
        /// <remarks>
        /// To mark a tag as Deprecated, simply mark it with <see cref="DeprecatedTagAttribute"/> and provide the message
        /// to be displayed when SIML code uses that specific tag.
        /// </remarks>
        public static Dictionary<string, string> DeprecatedTags
        {
            get { return _deprecatedTags; }
        }

        /// <summary>
        /// Assigned by the private setter only after the field scan, so it stays null if that scan
        /// throws.
        /// </summary>
        private static Dictionary<string, string> _knownDeprecatedHtmlTags;

        /// <summary>
        /// Gets a dictionary that contains list of deprecated HTML tags with the recommended HTML tags.
        /// </summary>
        public static Dictionary<string, string> KnownDeprecatedHtmlTags
        {
            get { return _knownDeprecatedHtmlTags; }
            private set { _knownDeprecatedHtmlTags = value; }
        }

        /// <summary>
        /// Assigned after KnownDeprecatedHtmlTags, so it is null if anything earlier in the static
        /// constructor throws.
        /// </summary>
        private static HashSet<string> _knownHtmlTags;

        /// <summary>
        /// Gets a HashSet that contains list of common HTML tags.
        /// </summary>
        public static HashSet<string> KnownHtmlTags
        {
            get { return _knownHtmlTags; }
            private set { _knownHtmlTags = value; }
        }

        /// <summary>
        /// This is a list, so a value shared by two symbol fields appears once per field.
        /// StarSymbol and NullValueSymbol both hold "*".
        /// </summary>
        private static readonly List<string> _knownSymbols;

        /// <summary>
        /// Get a list of all special symbols that has meaning in SIML language.
        /// </summary>
        /// <remarks>
        /// Those constants are added whose field name ends with "Symbol".
        /// </remarks>
        public static List<string> KnownSymbols
        {
            // Also the shared list, so a symbol added by one caller shows up for all.
            get { return _knownSymbols; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds every collection from this class's own string constants. Adding a constant with
        /// the right name suffix is enough to list it.
        /// </summary>
        static SimlTags()
        {
            // Everything runs inside one try, so collections filled before a failure keep what
            // they had and the rest are left as they were.
            try
            {
                /// Initialize the storage.
                _knownTags = new List<string>();
                _knownAttributes = new List<string>();
                _deprecatedTags = new Dictionary<string, string>();
                _knownSymbols = new List<string>();

                // Only string fields are considered, which also skips the collection fields the
                // scan returns. Each string field must be const, because GetRawConstantValue
                // throws InvalidOperationException for a non-constant field.
                foreach (var field in typeof(SimlTags).GetRuntimeFields())
                {
                    /// Skip all fields that are not of string type.
                    /// Well naming convensions have been followed here that all SimlTags constants are in string.
                    if (field.FieldType != typeof(string)) continue;

                    /// Do marked deprecated tag.
                    var deprecatedTagAttribute = field.GetCustomAttribute<DeprecatedTagAttribute>();
                    // Branch order sets precedence. The deprecation mark wins over any suffix,
                    // then "Attribute", then "Symbol". Names ending in "Tag" or "Tagged" are left
                    // out, and every other string constant counts as a tag.
                    if (deprecatedTagAttribute != null)
                        DeprecatedTags.Add(field.GetRawConstantValue().ToString(), deprecatedTagAttribute.Message);

                    else if (field.Name.EndsWith("Attribute"))
                        KnownAttributes.Add(field.GetRawConstantValue().ToString());

                    else if (field.Name.EndsWith("Symbol"))
                        KnownSymbols.Add(field.GetRawConstantValue().ToString());

                    else if (field.Name.EndsWith("Tag"))
                        continue;

                    else if (field.Name.EndsWith("Tagged"))
                        continue;

                    else
                        KnownTags.Add(field.GetRawConstantValue().ToString());
                }

                #region Hmtl tags data generation

                // Keys are lower-case HTML element names. The default string comparer is
                // case-sensitive, so looking up "FONT" misses.
                KnownDeprecatedHtmlTags = new Dictionary<string, string>
                {
                    {"font", "Recommended to use inline CSS"},
                    {"center", "Recommended to use inline CSS"},
                    {"strike", "Recommended to use inline CSS"},
                    {"tt", "Recommended to use inline CSS"},
                    {"dir", "Recommended to use inline CSS"},
                    {"listing", "Use the <pre> tag instead>"},
                    {"hgroup", "Use the <pre> tag instead>"},
                    {"applet", "Use the <object> tag instead"},
                    {"embed", "Use the <object> tag instead"},
                    {"acronym", "Use the <abbr> tag instead"},
                    {"big", "HTML5 has obsoleted this tag"},
                    {"isindex", "Not recommended to use"},
                    {"noframes", "HTML5 supports this tag"}
                };

                // Lower-case names compared case-sensitively. "pre" is listed twice and the set
                // keeps it once. "!doctype" is stored with its exclamation mark.
                KnownHtmlTags = new HashSet<string>
                {
                    /// Formatting tags
                    "font",
                    "b",
                    "i",
                    "s",
                    "u",
                    "o",
                    "sup",
                    "sub",
                    "ins",
                    "del",
                    "strong",
                    "strike",
                    "center",
                    "pre",

                    /// Content Organization
                    "h1",
                    "h2",
                    "h3",
                    "h4",
                    "h5",
                    "h6",
                    "hr",
                    "p",
                    "br",
                    "div",
                    "span",
                    "pre",
                    "section",
                    "article",
                    "nav",
                    "aside",

                    /// References
                    "a",
                    "img",
                    "map",
                    "area",

                    /// Lists
                    "ul",
                    "li",
                    "ol",
                    "dl",
                    "dt",
                    "dd",
                    "menu",
                    "dir",
                    "listing",

                    /// Tables
                    "table",
                    "tr",
                    "th",
                    "td",
                    "tbody",
                    "thead",
                    "tfoot",
                    "col",
                    "colgroup",

                    /// Forms
                    "form",
                    "label",
                    "input",
                    "button",
                    "select",
                    "datalist",
                    "optgroup",
                    "option",
                    "textarea",
                    "keygen",
                    "output",

                    /// Programming
                    "script",
                    "noscript",
                    "applet",
                    "canvas",

                    /// Media
                    "audio",
                    "video",

                    /// Frames
                    "frame",
                    "frameset",
                    "iframe",
                    "noframes",

                    /// Special
                    "!doctype",
                    "html",
                    "head",
                    "title",
                    "base",
                    "link",
                    "meta",
                    "style",
                    "basefont",
                    "body",
                    "object",
                    "param",
                    "embed",
                    "bdo",
                    "hgroup",
                    "cite",
                    "source",
                    "track",
                    "time",
                    "noembed",
                    "code"
                };

                #endregion
            }
            catch (Exception exception)
            {
                // Logged rather than rethrown. A throw escaping a static constructor would surface
                // as TypeInitializationException on every later use of SimlTags.
                SimlBot.Logger.Error(exception);
            }
        }

        #endregion

        #region Public constants (SimlTags)

        /// <summary>
        /// The root container tag of all valid SIML markup.
        /// </summary>
        public const string Siml = "Siml";

        /// <summary>
        /// Ends in none of the filtered suffixes, so it lands in KnownTags like the other plain
        /// names.
        /// </summary>
        public const string SimlPackage = "SimlPackage";

        /// <summary>
        /// Lower-case, unlike most tags. Values are stored as written, so a case-sensitive lookup
        /// needs this exact spelling.
        /// </summary>
        public const string EmotionML = "emotionml";

        /// <summary>
        /// The JavaScript tag specifies the JavaScript to run on all platforms.
        /// </summary>
        public const string Js = "Js";

        /// <summary>
        /// The Lua tag is specifically used for specifing Lua Scripts (<see cref="SimlBot"/> only feature).
        /// </summary>
        public const string Lua = "Lua";

        /// <summary>
        /// The Script tag is a generic tag using which you can embed C# Scripts (<see cref="SimlBot"/> only feature).
        /// </summary>
        public const string Script = "Script";

        /// <summary>
        /// The variable tag is used with certain other tags to gain access to internal variables.
        /// </summary>
        /// <remarks><para>A variable tag may take a number of different forms. </para></remarks>
        public const string Var = "Var";

        /// <summary>
        /// Defines the key for the Lua and C# script. This key is used by the <see cref="SimlBot"/> to associate
        /// loaded handlers and find those scripts to execute. (<see cref="SimlBot"/> only feature).
        /// </summary>
        public const string KeyAttribute = "Key";

        /// <summary>
        /// Same value as ConceptAttribute. The field name, not the value, sends this copy to
        /// KnownTags and the other to KnownAttributes.
        /// </summary>
        public const string Concept = "Concept";

        /// <summary>
        /// The optional Repeat attribute tells the bot to repeat a given response several times, overriding the
        /// default repetition count.
        /// </summary>
        public const string RepeatAttribute = "Repeat";

        /// <summary>
        /// The repeat tag allows a response to repeat itself a given number of times, calculated by whatever SIML
        /// expression it wraps.
        /// </summary>
        public const string Repeat = "Repeat";

        /// <summary>
        /// The echo tag instructs the bot to respond by simply repeating the user's current input back as its response.
        /// </summary>
        public const string Echo = "Echo";

        /// <summary>
        /// The model tag specifies the default dialog model for the bot. 
        /// </summary>
        /// <see cref="ModelElement"/>
        public const string Model = "Model";

        /// <summary>
        /// A pattern is a way of matching what the user may say.
        /// </summary>
        public const string Pattern = "Pattern";

        /// <summary>
        /// Response tag, when used on possible response tag is used to initiate a bot response.
        /// </summary>
        public const string Response = "Response";

        /// <summary>
        /// Remember is the tag that allows you to modify the knowledge module.
        /// </summary>
        public const string Remember = "Remember";

        /// <summary>
        /// The learn and process tags allow you to parse a string value at run time as if it were valid SIML code.
        /// </summary>
        /// <remarks><para>They are both particularly useful when storing user settings as strings, changing the 
        /// parse state to that associated with a different user.</para>
        /// </remarks>
        public const string Learn = "Learn";

        /// <summary>
        /// The learn and process tags allow you to parse a string value at run time as if it were valid SIML code.
        /// </summary>
        /// <remarks><para>They are both particularly useful when storing user settings as strings, changing the 
        /// parse state to that associated with a different user.</para>
        /// </remarks>
        public const string Process = "Process";

        /// <summary>
        /// Sets an example in the nearest Concept tag that will improve the match score when the user utters the same.
        /// </summary>
        /// <remarks> Adding <c>Example</c> tag is the center piece in MelronoBot's Machine Learning helper system. Examples
        /// are used as test data and bot is scored automatically using that. This can automatically rank and
        /// determine a base to have MelronoBot re-write its own tags.</remarks>
        public const string Example = "Example";

        /// <summary>
        /// Math tag encapsulates a single math tag.
        /// </summary>
        public const string Math = "Math";

        /// <summary>
        /// The <see cref="Math"/> <c>Min</c> attribute sets the minimum value to return.
        /// </summary>
        public const string MinAttribute = "Min";

        /// <summary>
        /// The <see cref="Math"/> <c>Max</c> attribute sets the maximum value to return.
        /// </summary>
        public const string MaxAttribute = "Max";

        /// <summary>
        /// Binds a variable with a particular value. Such a variable is then accessible only in the context where bind
        /// has been performed and with the tags where bind tag is being called from.
        /// </summary>
        /// <remarks>Bind variables are read only and are automatically cleared when current thread of processing is
        /// reached to end.</remarks>
        public const string Bind = "Bind";

        /// <summary>
        /// Works and similar to <c>Response</c> except that Goto doesn't find a response to process, breaks the 
        /// processing and essentially breaks back to previous processing.
        /// </summary>
        /// <remarks>When goto is placed in <c>When</c> tag, C# like breaks is performed at match checking. This
        /// allows a match to break and move down to the <c>ElseIf</c> or <c>Else</c> clause.</remarks>
        public const string Goto = "Goto";

        /// <summary>
        /// Constants without a doc comment are listed exactly like documented ones, since only the
        /// field name's suffix is tested.
        /// </summary>
        public const string Match = "Match";

        public const string PreviousMatch = "PreviousMatch";

        public const string ConceptMatch = "ConceptMatch";

        public const string Request = "Request";

        public const string Input = "Input";

        public const string Result = "Result";

        public const string Output = "Output";

        /// <summary>
        /// HTML escapes a given text string so that it renders like Text in a browser where all HTML and JS has been
        /// hacked out of the text string.
        /// </summary>
        public const string Esc = "Esc";

        /// <summary>
        /// Executes the tag content only if the given conditional match succeeds.
        /// </summary>
        public const string If = "If";

        /// <summary>
        /// ElseIf clause to an <c>If</c> tag.
        /// </summary>
        public const string ElseIf = "ElseIf";

        /// <summary>
        /// Else clause to an 'If' tag.
        /// </summary>
        public const string Else = "Else";

        /// <summary>
        /// Expresses the bot's own emotional state.
        /// </summary>
        public const string BotEmotion = "BotEmotion";

        /// <summary>
        /// Expresses the user's own emotional state as classified by the bot.
        /// </summary>
        /// <remarks>MelronoBot detects user's emotion to provide emotionally intelligent response. MelronoBot uses
        /// <c>emotion</c> tag or emotion attribute to assist developers precisely respond to users and make bot feel
        /// realistic.</remarks>
        public const string UserMotion = "UserEmotion";

        /// <summary>
        /// Lower-case like EmotionML, and stored that way in KnownTags.
        /// </summary>
        public const string Emotion = "emotion";

        public const string Switch = "Switch";

        public const string Case = "Case";

        public const string Default = "Default";

        public const string While = "While";

        public const string Event = "Event";

        public const string Hint = "Hint";

        public const string Label = "Label";

        /// <summary>
        /// Shares the value "Set" with SetAttribute. Each lands in its own list by suffix.
        /// </summary>
        public const string Set = "Set";

        public const string Previous = "Previous";

        public const string Item = "Item";

        public const string Variable = "Variable";

        public const string Value = "Value";

        /// <summary>
        /// Applies a custom <c>Filter</c> defined in <c>SimlPackage</c>.
        /// </summary>
        public const string Filter = "Filter";

        /// <summary>
        /// Apply a custom <c>Splitter</c> defined in <c>SimlPackage</c>.
        /// </summary>
        public const string Splitter = "Splitter";

        public const string Map = "Map";

        public const string MapItem = "MapItem";

        public const string Regex = "Regex";

        public const string BotSettings = "BotSettings";

        public const string UserSettings = "UserSettings";

        public const string VarSettings = "VarSettings";

        public const string Word = "Word";

        public const string Text = "Text";

        public const string Bot = "Bot";

        public const string User = "User";

        /// <summary>
        /// Allows you to access a variety of date based functions.
        /// </summary>
        public const string Date = "Date";

        public const string Random = "Random";

        public const string Phrase = "Phrase";

        public const string Think = "Think";

        /// <summary>
        /// The field name ends in "Item", not "Tag", so the value "Tag" is kept in KnownTags. A
        /// field name ending in "Tag" would drop it from the list.
        /// </summary>
        public const string TagItem = "Tag";

        /// <summary>
        /// Formats a response with a specified method suitable for web, Text to Speech, etc.
        /// </summary>
        public const string Format = "Format";

        public const string Service = "Service";

        public const string Late = "Late";

        public const string Suggestion = "Suggestion";

        public const string Raise = "Raise";

        public const string GotoParent = "GotoParent";

        public const string Dialog = "Dialog";

        public const string Intent = "Intent";

        public const string Expression = "Expression";

        public const string Entity = "Entity";

        public const string Context = "Context";

        public const string Prompt = "Prompt";

        public const string Language = "Language";

        public const string Delimiter = "Delimiter";

        public const string Entry = "Entry";

        public const string Action = "Action";

        public const string Fallback = "Fallback";

        public const string Synonym = "Synonym";

        public const string StopWord = "StopWord";


        /// <summary>
        /// <b>Deprecated: </b> Define has been deprecated use <c>Bind</c> instead. <see cref="Bind"/>
        /// </summary>
        [DeprecatedTag("Define has been deprecated use Bind instead.")]
        public const string Define = "Define";

        /// <summary>
        /// <b>Deprecated:</b> GotoMatch has been deprecated. Use empty <c>Goto</c> tag instead. <see cref="Goto"/>
        /// </summary>
        [DeprecatedTag("GotoMatch has been deprecated. Use empty Goto tag instead.")]
        public const string GotoMatch = "GotoMatch";

        /// <summary>
        /// Same values as the Value, Get and Set tags, so KnownTags and KnownAttributes overlap on
        /// these strings.
        /// </summary>
        public const string ValueAttribute = "Value";

        public const string ContainsAttribute = "Contains";

        public const string TypeAttribute = "Type";

        public const string ContentAttribute = "Content";

        public const string NameAttribute = "Name";

        public const string GetAttribute = "Get";

        public const string SetAttribute = "Set";

        public const string PatternAttribute = "Pattern";

        public const string IndexAttribute = "Index";

        public const string AltAttribute = "Alt";

        public const string FormatAttribute = "Format";

        public const string WordAttribute = "Word";

        public const string TextAttribute = "Text";

        public const string AtAttribute = "At";

        public const string RoundAttribute = "Round";

        public const string OwnerAttribute = "Owner";

        public const string RegexAttribute = "Regex";

        public const string OptionsAttribute = "Options";

        public const string WordAtAttribute = "WordAt";

        public const string CharAtAttribute = "CharAt";

        public const string BotAttribute = "Bot";

        public const string UserAttribute = "User";

        /// <summary>
        /// GreaterThan, GT, GreaterThanOr and GTE are separate entries in KnownAttributes. Nothing
        /// here links one to another, and the same holds for the LessThan group.
        /// </summary>
        public const string GreaterThanAttribute = "GreaterThan";

        public const string GtAttribute = "GT";

        public const string GreaterThanOrAttribute = "GreaterThanOr";

        public const string GteAttribute = "GTE";

        public const string LessThanAttribute = "LessThan";

        public const string LtAttribute = "LT";

        public const string LessThanOrAttribute = "LessThanOr";

        public const string LteAttribute = "LTE";

        public const string ContextAttribute = "Context";

        public const string NotAttribute = "Not";

        public const string RemoveAttribute = "Remove";

        public const string ListAttribute = "List";

        public const string IsEmptyAttribute = "IsEmpty";

        public const string ExistsAttribute = "Exists";

        public const string DefinedAttribute = "Defined";

        public const string ConceptAttribute = "Concept";

        public const string LabelAttribute = "Label";

        public const string JsAttribute = "Js";

        public const string VarAttribute = "Var";

        /// <summary>
        /// Upper-case "ID", like "GT" and "FileID". Values keep their case in the lists.
        /// </summary>
        public const string IdAttribute = "ID";

        public const string EnabledAttribute = "Enabled";

        public const string DescriptionAttribute = "Description";

        public const string AddAttribute = "Add";

        public const string TaskAttribute = "Task";

        public const string RankAttribute = "Rank";

        public const string ReverseAttribute = "Reverse";

        public const string WeightAttribute = "Weight";

        public const string FileIdAttribute = "FileID";

        public const string DelayAttribute = "Delay";

        public const string UnitAttribute = "Unit";

        public const string GlobalAttribute = "Global";

        public const string SecondAttribute = "Second";

        public const string MinuteAttribute = "Minute";

        public const string HourAttribute = "Hour";

        public const string StrictAttribute = "Strict";

        public const string TargetAttribute = "Target";

        /// <summary>
        /// The dot is part of the attribute name, which XML allows, and the scan stores "Get.Bot"
        /// as one entry.
        /// </summary>
        public const string GetDotBotAttribute = "Get.Bot";

        public const string GetDotUserAttribute = "Get.User";

        public const string HintAttribute = "Hint";

        public const string SourceAttribute = "Source";

        /// <summary>
        /// Specifies an alias with which the intent detected, could be referred to with.
        /// </summary>
        /// <remarks>Using Intent Alias you can use the same Intent Name to help MelronoBot identify an intent, and
        /// refer to it by a different name.
        /// <code>
        /// 
        /// &lt;Model Name="MyModel"&gt;
        ///   &lt;Intent Name="GradIntent" IntentAlias="GraduationIntent"&gt;
        ///     &lt;Expression&gt;I Just Graduated from @DegreeEntity&lt;/Expression&gt;
        ///     &lt;Expression&gt;@DegreeEntity graduation&lt;/Expression&gt;
        ///   &lt;/Intent&gt;
        /// &lt;/Model&gt;;
        /// 
        ///  &lt;Condition Test="{INTENT}=='GraduationIntent'"&gt;
        ///     &lt;!--/ Code to do some graduation login --&gt;
        ///  &lt;/Condition&gt;
        /// </code>
        /// </remarks>
        public const string IntentAliasAttribute = "IntentAlias";

        public const string LifespanAttribute = "Lifespan";

        public const string MessageAttribute = "Message";

        public const string CultureAttribute = "Culture";

        /// <summary>
        /// A dotted name like Get.Bot and Get.User, stored whole.
        /// </summary>
        public const string GetDotValueAttribute = "Get.Value";

        public const string ProfileAttribute = "Profile";

        /// <summary>
        /// Prioritizes a SIML element, typically used with Interjections. The higher the priority number is given more
        /// prioritizes a tag. Predefined value (with symbols) are: <c>*</c> (Null), <c>^</c> (High), and <c>&amp;</c>
        /// (Low).
        /// </summary>
        public const string PriorityAttribute = "Priority";

        #endregion

        #region Symbols

        /// <summary>
        /// The At symbol (<c>@</c>)  is a Regex or DNLR symbol.
        /// </summary>
        public const string RegexSymbol = "@";

        /// <summary>
        /// The Underscore symbol (<c>_</c>) is a symbol that is used with Regex or DLNR depending upon the Regex
        /// engine. It is used to denote an anonymous match. For scored Regex this symbol usually has zero weight.
        /// </summary>
        public const string UnderscoreSymbol = "_";

        /// <summary>
        /// The Star symbol (<c>*</c>) is a symbol that is used with Regex engine. It means that the word can match
        /// anything multiple number of times at that position. In scored Regex, this typically means that the match
        /// has been rendered useless and it will have zero weight unless there is a different pattern that can
        /// override these symbols such as <see cref="UnderscoreSymbol"/>.
        /// </summary>
        public const string StarSymbol = "*";

        /// <summary>
        /// The Dollar symbol (<c>$</c>) is a symbol that is mostly used for wild card matches or DNLR matches. It
        /// denotes that the pattern should match anything. Scored Regex rate this pattern zero unless you have another
        /// match in the group that can match a specific word at that position, such as <see cref="UnderscoreSymbol"/>.
        /// </summary>
        public const string DollarSymbol = "$";

        /// <summary>
        /// The Percent symbol (<c>%</c>) is used to represent previous topic match wild card in Classic implementation
        /// of SIML.
        /// </summary>
        public const string PercentSymbol = "%";

        /// <summary>
        /// The Caret symbol denotes higher priority in Scored Regex. If multiple matches occur for a pattern, MelronoBot
        /// selects a match that has the highest number of patterns (words or DLNR) with the Caret symbol. In context of
        /// Interjections, that match is selected that is most prioritized.
        /// </summary>
        public const string PriorityWordSymbol = "^";

        /// <summary>
        /// The Ampersand symbol denotes a word with low priority in a scored Regex. This symbol allows one to
        /// deprioritize a certain word as it would be considered as a normal pattern but will have no weight in
        /// the final score.
        /// </summary>
        public const string LowPrioritySymbol = "&";

        /// <summary>
        /// The Null value symbol is used in <see cref="PriorityAttribute"/> tag and denotes that the target should be
        /// served as is with no priority integration at any stage.
        /// </summary>
        public const string NullValueSymbol = "*";

        /// <summary>
        /// Denotes the open sqaure bracket: <c>[</c>.
        /// </summary>
        public const string OpenSquareBracketSymbol = "[";

        /// <summary>
        /// Denotes the close sqaure bracket: <c>]</c>.
        /// </summary>
        public const string CloseSquareBracketSymbol = "]";

        /// <summary>
        /// Denotes the open round bracket or parenthesis: <c>(</c>.
        /// </summary>
        public const string OpenRoundBracketSymbol = "(";

        /// <summary>
        /// Denotes the close round bracket or parenthesis: <c>)</c>.
        /// </summary>
        public const string CloseRoundBracketSymbol = ")";

        /// <summary>
        /// Denotes the Hash symbol: <c>#</c>.
        /// </summary>
        public const string HashSymbol = "#";

        /// <summary>
        /// Denotes the Dash symbol: <c>-</c>
        /// </summary>
        public const string ChunkSymbol = "-";

        #endregion

        #region Tagged Visualizers

        /// <summary>
        /// Denotes the previous match in string visual results produced by MelronoBot from trace responses or transcripts.
        /// </summary>
        public const string PreviousTagged = "<Previous>";

        /// <summary>
        /// Denotes the label match in string visual results produced by MelronoBot from trace responses or transcripts.
        /// </summary>
        public const string LabelTagged = "<Label>";

        /// <summary>
        /// Denotes the event match in string visual results produced by MelronoBot from trace responses or transcripts.
        /// </summary>
        public const string EventTagged = "<Event>";

        /// <summary>
        /// Denotes the response match in string visual results produced by MelronoBot from trace responses or transcripts.
        /// </summary>
        public const string ResponseTagged = "<Response>";

        /// <summary>
        /// Denotes the concept in string visual results produced by MelronoBot from trace responses or transcripts.
        /// </summary>
        public const string ConceptTagged = "<Concept>";

        /// <summary>
        /// Denotes the pattern match in string visual results produced by MelronoBot from trace responses or transcripts.
        /// </summary>
        public const string PatternTagged = "<Pattern>";

        /// <summary>
        /// Denotes the end of tags in string visual results produced by MelronoBot from trace responses or transcripts.
        /// </summary>
        public const string EndTagged = "<End>";

        #endregion
    }
}
