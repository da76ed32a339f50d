using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common;
using Melrono.Bot.Common.Collections;
using Melrono.Bot.Common.Interfaces;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Internal;
using Melrono.Bot.Oscova.Recognizers;
using Melrono.Bot.Oscova.SimlParsers;
using Melrono.Utilities;

namespace Melrono.Bot.Oscova.Siml
{
    /// <summary>
    /// Reads a dialog: its "intent" and "fallback" children become the dialog's intents. An intent has
    /// "expression", "entity", "context" and "prompt" children, and a "response" processed by the SIML
    /// interpreter or an "action" that names a dialog action by its ID.
    /// </summary>
    public class DialogParser : ISimlParser
    {
        public XName TagName => "dialog";

        public void Parse(XElement element, ParserContext context)
        {
            var bot = context.Parameters.OfType<OscovaBot>();
            // The alias defaults to an empty string. The dialog keeps its own name unless a "name"
            // attribute is given.
            var dialog = new SimlDialog { IntentAlias = (string)element.Attribute("intentalias") ?? string.Empty };
            dialog.DialogName = (string)element.Attribute("name") ?? dialog.DialogName;

            foreach (var intentElement in element.Elements())
            {
                var isFallback = intentElement.Name.LocalName == "fallback";
                // Only "intent" and "fallback" children become intents; all other children are
                // skipped.
                if (!isFallback && intentElement.Name.LocalName != "intent")
                {
                    continue;
                }

                // An unnamed intent is named by its position among the intents read so far. After
                // two intents, the third unnamed one is called "Intent3".
                var handler = new IntentHandler
                {
                    Dialog = dialog,
                    Name = (string)intentElement.Attribute("name") ?? "Intent" + (dialog.Conversations.Count + 1)
                };
                foreach (var child in intentElement.Elements())
                {
                    switch (child.Name.LocalName)
                    {
                        case "expression":
                            handler.Expressions.Add(ExpressionParser.Parse(child));
                            break;
                        case "entity":
                            handler.Entities.Add(IntentEntityParser.Parse(child));
                            break;
                        case "context":
                            handler.Contexts.Add(ContextParser.Parse(child));
                            break;
                        case "prompt":
                            var prompt = PromptParser.Parse(child);
                            // A prompt without a "type" attribute comes back as null and is left
                            // out.
                            if (prompt != null) handler.Prompts.Add(prompt);
                            break;
                        case "action":
                            // "action" and "response" both set Action, so whichever of them comes
                            // last in the intent wins.
                            handler.Action = new IntentAction(bot, (string)child.Attribute("id") ?? child.Value);
                            break;
                        case "response":
                            handler.Action = CreateResponseAction(bot, child);
                            break;
                    }
                }
                // The "context" attribute is read only for a fallback; an ordinary intent gets
                // null here.
                handler.SetType(isFallback, isFallback ? (string)intentElement.Attribute("context") : null);
                dialog.Conversations.Add(handler);
            }

            // The dialog is registered only after all of its intents have been read.
            bot.Dialogs.Add(dialog);
        }

        /// <summary>
        /// An action that processes a copy of the response element and sends the text to the user.
        /// </summary>
        private static IntentAction CreateResponseAction(OscovaBot bot, XElement response)
        {
            return new IntentAction((context, result) =>
            {
                // Each call works on a deep copy, so changes made while processing never reach the
                // element that later calls reuse.
                var element = new XElement(response);
                // The count covers the copied response element itself plus every node beneath it.
                bot.Stats.IncrementSimlNodeCount(element.DescendantNodesAndSelf().Count());
                var text = bot.SimlInterpreter.ProcessInnerElements(element, new AdapterNode(element, context, result));
                result.SendResponse(text.Trim());
            });
        }

        private sealed class SimlDialog : Dialog
        {
        }
    }

    /// <summary>
    /// Adds the language filters of its "word" and "text" children, each with an "input" attribute and an
    /// "output" attribute or text.
    /// </summary>
    public class PrintParser : ISimlParser
    {
        private readonly FilterCollection _filters;

        public PrintParser(FilterCollection filters)
        {
            _filters = filters;
        }

        public XName TagName => "print";

        public void Parse(XElement element, ParserContext context)
        {
            foreach (var filter in element.Elements())
            {
                var input = (string)filter.Attribute("input");
                // An "output" attribute takes precedence over the element's text. A missing
                // "input" is passed on as null.
                var output = (string)filter.Attribute("output") ?? filter.Value;
                // Children other than "text" and "word" add no filter.
                if (filter.Name.LocalName == "text")
                {
                    _filters.AddTextFilter(input, output);
                }
                else if (filter.Name.LocalName == "word")
                {
                    _filters.AddWordFilter(input, output);
                }
            }
        }
    }

    /// <summary>
    /// Reads entity libraries: each "entity" child, with a "type", gives the entries of its recognizer. An
    /// "entry" has a "value" attribute or text, and "synonym" children.
    /// </summary>
    public class LibraryParser : ISimlParser
    {
        public XName TagName => "library";

        public void Parse(XElement element, ParserContext context)
        {
            var bot = context.Parameters.OfType<OscovaBot>();
            foreach (var entity in element.Elements("entity"))
            {
                var type = (string)entity.Attribute(SIML.Type);
                // A recognizer already registered under the type is reused. If it is not an
                // EntryRecognizer, the cast gives null and all of its entries are skipped.
                var recognizer = bot.Recognizers.Contains(type) ? bot.Recognizers[type] as EntryRecognizer : bot.CreateRecognizer(type);
                foreach (var entry in entity.Elements("entry"))
                {
                    // Without a "value" attribute, only the entry's own text nodes are joined, so
                    // synonym text is left out. For example, "red" followed by a "crimson" synonym
                    // gives "red".
                    var value = (string)entry.Attribute("value") ?? string.Concat(entry.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
                    recognizer?.Entries.Add(value, entry.Elements("synonym").Select(s => s.Value));
                }
            }
        }
    }

    /// <summary>
    /// Reads a named word set, as "item" children or comma-separated text, into an entity recognizer.
    /// </summary>
    public class IntentSetParser : ISimlParser
    {
        public XName TagName => "set";

        public void Parse(XElement element, ParserContext context)
        {
            var items = element.Elements("item").Select(i => i.Value).ToList();
            // Comma-separated text is read only when there are no "item" children.
            if (items.Count == 0)
            {
                items.AddRange(Utility.Text.GetCommaSeparatedValues(element.Value));
            }
            context.Parameters.OfType<OscovaBot>().CreateRecognizer((string)element.Attribute("name"), items);
        }
    }

    /// <summary>
    /// Loads default user variables, for the users to come and the main user.
    /// </summary>
    public class UserParser<TBotUser> : ISimlParser where TBotUser : IBotUserWithSettings
    {
        private readonly IBotWithSettings<TBotUser> _bot;

        public UserParser(IBotWithSettings<TBotUser> bot)
        {
            _bot = bot;
        }

        public XName TagName => "user";

        public void Parse(XElement element, ParserContext context)
        {
            // The same variables are loaded into the defaults and into the main user's settings.
            _bot.DefaultUserSettings.Load(element);
            _bot.MainUser.Settings.Load(element);
        }
    }

    /// <summary>
    /// Loads request variables: the variables of every user's request start with them.
    /// </summary>
    public class RequestParser<TBotUser> : ISimlParser where TBotUser : IBotUserWithSettings
    {
        private readonly OscovaBot _bot;

        public RequestParser(OscovaBot bot)
        {
            _bot = bot;
        }

        public XName TagName => "request";

        public void Parse(XElement element, ParserContext context)
        {
            _bot.RequestVars.Load(element);
        }
    }

    /// <summary>
    /// Runs a script once at load time, so its functions and variables exist later: the SIML bot's script parser.
    /// </summary>
    public class ScriptParser : Melrono.Bot.Siml.Parsers.ScriptParser
    {
        public ScriptParser(ScriptEngineCollection scriptEngines) : base(scriptEngines)
        {
        }
    }

    /// <summary>
    /// Loads bot variables.
    /// </summary>
    public class VarParser : ISimlParser
    {
        public XName TagName => "var";

        public void Parse(XElement element, ParserContext context)
        {
            context.Parameters.OfType<OscovaBot>().Settings.Load(element);
        }
    }
}
