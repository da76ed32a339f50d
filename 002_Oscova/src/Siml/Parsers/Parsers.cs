using System;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Melrono.Bot.Common;
using Melrono.Bot.Common.Collections;
using Melrono.Bot.Common.Constants;
using Melrono.Bot.Common.Interfaces;
using Melrono.Bot.Siml.Graph;
using Melrono.VA;

namespace Melrono.Bot.Siml.Parsers
{
    /// <summary>
    /// filter name="f": children word, text and regex replace their text by their value attribute in every input.
    /// </summary>
    public class FilterParser : ISimlParser
    {
        /// <summary>
        /// Shared with the rest of the bot, so FilterLimit is checked against filters from every
        /// filter element, not just this one.
        /// </summary>
        private readonly FilterCollection _filters;

        public FilterParser(FilterCollection filters)
        {
            _filters = filters;
        }

        public XName TagName => "filter";

        public void Parse(XElement element, ParserContext context)
        {
            var configuration = context.Parameters.OfType<SimlBot>().Configuration;
            // With filters turned off the whole element is skipped, children included.
            if (!configuration.AllowFilters) return;

            var name = element.Attribute("name")?.Value;
            foreach (var child in element.Elements())
            {
                // Checked before each child, so once FilterLimit is reached the remaining children
                // are dropped without error.
                if (_filters.Count >= configuration.FilterLimit) return;

                // A missing value attribute gives an empty replacement, so the matched text is
                // removed from the input.
                var value = child.Attribute("value")?.Value ?? string.Empty;
                FilterItem item = null;
                // A regex child is matched ignoring case, and every match gets the same value
                // whatever it matched. Children other than word, text and regex produce no item.
                if (child.Name == "word") item = new FilterItem(FilterType.Word, child.Value, value);
                else if (child.Name == "text") item = new FilterItem(FilterType.Text, child.Value, value);
                else if (child.Name == "regex") item = new FilterItem(RegexProvider.GetCompiledRegex(child.Value, RegexOptions.IgnoreCase), match => value);

                if (item == null) continue;
                // Every item from one element shares its name, which is null when the attribute is
                // missing.
                item.Name = name;
                _filters.Add(item);
            }
        }
    }

    /// <summary>
    /// splitter: the ways an input is split into sentences (<see cref="Collections.TokenizerCollection.Add(XElement)"/>).
    /// </summary>
    public class TokenizerParser : ISimlParser
    {
        public XName TagName => "splitter";

        public void Parse(XElement element, ParserContext context)
        {
            var bot = context.Parameters.OfType<SimlBot>();
            // Splitters beyond SplitterLimit are ignored without error.
            if (bot.Tokenizers.Count < bot.Configuration.SplitterLimit) bot.Tokenizers.Add(element);
        }
    }

    /// <summary>
    /// script: runs once when loaded, so that its functions and variables are there for later scripts.
    /// </summary>
    public class ScriptParser : ISimlParser
    {
        private readonly ScriptEngineCollection _scriptEngines;

        public ScriptParser(ScriptEngineCollection scriptEngines)
        {
            _scriptEngines = scriptEngines;
        }

        public XName TagName => "script";

        public void Parse(XElement element, ParserContext context)
        {
            // Runs while the document loads, so a script can only use what earlier scripts
            // defined.
            _scriptEngines.ExecuteScript(element);
        }
    }

    /// <summary>
    /// event name="e": its content is the answer to the event e (<see cref="SimlBot.Raise(string)"/>).
    /// </summary>
    public class EventParser : ISimlParser
    {
        public XName TagName => "event";

        public void Parse(XElement element, ParserContext context)
        {
            var name = element.Attribute("name")?.Value;
            // An event without a name is ignored.
            if (string.IsNullOrEmpty(name)) return;

            // Builds a model whose pattern is the event element and whose response is this
            // element's content.
            var model = new XElement("model", new XElement("event", name), new XElement(ElementNames.Value, element.Nodes()));
            ModelParser.Parse(model, context.Parameters.OfType<SimlBot>(), context.Parameters.OfType<GraphNode>(), string.Empty, ConceptType.Public, true);
        }
    }

    /// <summary>
    /// adapter name="f": defines the JavaScript function f() with its text as body, for the js tag.
    /// </summary>
    public class FunctionAdapterParser : ISimlParser
    {
        public XName TagName => "adapter";

        public void Parse(XElement element, ParserContext context)
        {
            Define(element, context);
        }

        /// <summary>
        /// Returns the name even when it is null or empty, so callers can check it. In that case no
        /// script is run.
        /// </summary>
        internal static string Define(XElement element, ParserContext context)
        {
            var name = element.Attribute("name")?.Value;
            if (!string.IsNullOrEmpty(name))
            {
                var scriptEngines = context.Parameters.OfType<SimlBot>().ScriptEngines;
                // Value joins all descendant text. The braces are doubled for interpolation, so
                // name "greet" and body "return 1;" give "function greet() { return 1; }".
                scriptEngines.ExecuteScript(Tag.Const.ScriptTypes.JavaScript, $"function {name}() {{ {element.Value} }}");
            }

            return name;
        }
    }

    /// <summary>
    /// condition name="f": defines the JavaScript function f(), for conditions written js="f()".
    /// </summary>
    public class FunctionConditionParser : ISimlParser
    {
        public XName TagName => "condition";

        public void Parse(XElement element, ParserContext context)
        {
            FunctionAdapterParser.Define(element, context);
        }
    }

    /// <summary>
    /// predicate name="f": defines the JavaScript function f() and a bot setting f whose value is computed by it.
    /// </summary>
    public class FunctionPredicateParser : ISimlParser
    {
        public XName TagName => "predicate";

        public void Parse(XElement element, ParserContext context)
        {
            var name = FunctionAdapterParser.Define(element, context);
            if (string.IsNullOrEmpty(name)) return;

            var bot = context.Parameters.OfType<SimlBot>();
            // The lambda runs f() again on every read of the setting. Convert.ToString turns a
            // null result into an empty string.
            bot.Settings.Add(name, () => Convert.ToString(bot.ScriptEngines.ExecuteScript(Tag.Const.ScriptTypes.JavaScript, name + "()")));
        }
    }

    /// <summary>
    /// user: default user settings (variable children), given to every user.
    /// </summary>
    public class PredicateParser : ISimlParser
    {
        public XName TagName => "user";

        public void Parse(XElement element, ParserContext context)
        {
            var bot = context.Parameters.OfType<SimlBot>();
            // Loaded into the defaults for users created later and into each existing user, so the
            // order of loading and user creation does not matter.
            bot.DefaultUserSettings.Load(element);
            foreach (var user in bot.Users)
            {
                user.Settings.Load(element);
            }
        }
    }

    /// <summary>
    /// set name="s": a word set, matched by [s] in patterns.
    /// </summary>
    public class PredicateTypeParser : ISimlParser
    {
        public XName TagName => "set";

        public void Parse(XElement element, ParserContext context)
        {
            context.Parameters.OfType<SimlBot>().Sets.Add(element);
        }
    }

    /// <summary>
    /// regex name="r": a regular expression, matched by @r in patterns.
    /// </summary>
    public class PredicateConditionParser : ISimlParser
    {
        public XName TagName => "regex";

        public void Parse(XElement element, ParserContext context)
        {
            context.Parameters.OfType<SimlBot>().RegularExpressions.Add(element);
        }
    }

    /// <summary>
    /// Hands a root element of one name to a loader of the bot (bot settings, maps, repeat).
    /// </summary>
    internal class ElementParser : ISimlParser
    {
        private readonly Action<XElement> _load;

        internal ElementParser(XName tagName, Action<XElement> load)
        {
            TagName = tagName;
            _load = load;
        }

        public XName TagName { get; }

        public void Parse(XElement element, ParserContext context)
        {
            _load(element);
        }
    }

    /// <summary>
    /// list name="l": a list of item values, kept as the multi-valued bot setting l.
    /// </summary>
    public class ListParser<TBotUser> : ISimlParser where TBotUser : IBotUserWithSettings
    {
        private readonly IBotWithSettings<TBotUser> _bot;

        public ListParser(IBotWithSettings<TBotUser> bot)
        {
            _bot = bot;
        }

        public XName TagName => "list";

        public void Parse(XElement element, ParserContext context)
        {
            var name = element.Attribute("name")?.Value;
            // A list without a name is ignored.
            if (string.IsNullOrEmpty(name)) return;

            _bot.Settings.Add(Read(name, element));
        }

        /// <summary>
        /// The values of the element's item children, as the multi-valued variable name.
        /// </summary>
        internal static Variable Read(string name, XElement element)
        {
            var list = new Variable(name);
            // Only direct item children count. A list with none becomes an empty variable.
            foreach (var item in element.Elements("item"))
            {
                list.Add(item.Value);
            }

            return list;
        }
    }

    /// <summary>
    /// grid name="g": rows of item values; row r is kept as the multi-valued bot setting "g:r" (r from 1).
    /// </summary>
    public class GridParser<TBotUser> : ISimlParser where TBotUser : IBotUserWithSettings
    {
        private readonly IBotWithSettings<TBotUser> _bot;

        public GridParser(IBotWithSettings<TBotUser> bot)
        {
            _bot = bot;
        }

        public XName TagName => "grid";

        public void Parse(XElement element, ParserContext context)
        {
            var name = element.Attribute("name")?.Value;
            if (string.IsNullOrEmpty(name)) return;

            var index = 0;
            foreach (var rowElement in element.Elements("row"))
            {
                // The pre-increment numbers rows from 1, so grid "g" with two rows gives "g:1" and
                // "g:2". Children not named row are not counted.
                _bot.Settings.Add(ListParser<TBotUser>.Read($"{name}:{++index}", rowElement));
            }
        }
    }
}
