using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common.Constants;
using Melrono.Bot.Siml.Collections;
using Melrono.Bot.Siml.Graph;
using Melrono.Utilities;

namespace Melrono.Bot.Siml.Parsers
{
    /// <summary>
    /// Saves a model (or category) into a graph: one path per pattern and per event, ending in its response.
    /// A path mirrors the query tree of <see cref="ChatRequest"/>: the pattern or event marker, the words, the that-marker,
    /// then, for a model with a previous element or of a private concept, the previous words (or *), the topic marker
    /// and the concept name (or * for a public concept). An event path of a private concept ends at the that-marker:
    /// events are the way into a private concept (<see cref="SimlBot.GetChat"/> sets the topic to it).
    /// </summary>
    internal static class ModelParser
    {
        internal static void Parse(XElement modelElement, SimlBot bot, GraphNode graph, string conceptName, ConceptType conceptType, bool isEnabled)
        {
            var responseElement = modelElement.Element(ElementNames.Value);
            // Nothing is saved for a disabled model, a model without a response, or once the limit
            // is reached. The limit is checked before each model, so this path never pushes
            // ModelCount past ModelLimit.
            if (!isEnabled || responseElement == null || bot.Stats.ModelCount >= bot.Configuration.ModelLimit)
            {
                return;
            }

            // repeat-concept is read from the enclosing concept; a missing or invalid value means
            // false.
            bool.TryParse(modelElement.Parent?.Attribute("repeat-concept")?.Value, out var repeat);
            // One response object is shared by every pattern and event path of this model.
            var response = new BotResponse(responseElement, conceptName, bot, conceptType, repeat)
            {
                Label = modelElement.Element("label")?.Value ?? string.Empty
            };
            var previous = modelElement.Element("previous");

            foreach (var pattern in modelElement.Elements("pattern"))
            {
                SavePath(bot, graph, response, Keyword.COMPATIBILITY_NORMAL, pattern, previous);
                // Patterns are stored as examples only when configured; example elements are
                // always stored.
                if (bot.Configuration.StorePatternExamples) bot.Examples.Add(new ExampleItem(pattern.Value));
            }

            foreach (var eventElement in modelElement.Elements("event"))
            {
                SavePath(bot, graph, response, Keyword.COMPATIBILITY_EVENT, eventElement, previous);
            }

            foreach (var example in modelElement.Elements("example"))
            {
                bot.Examples.Add(new ExampleItem(example.Value));
            }

            // Counted once per model, however many patterns or events it has.
            bot.Stats.ModelCount++;
        }

        private static void SavePath(SimlBot bot, GraphNode graph, BotResponse response, Token marker, XElement pattern, XElement previous)
        {
            var tree = new ResponseTree { ModelResponse = response };
            tree.Add(marker);
            // Text splits into word tokens, and each allowed child element becomes a single token
            // keyed by its unformatted XML. Disallowed elements are dropped, so the pattern still
            // matches without them.
            foreach (var node in pattern.Nodes())
            {
                if (node is XText text)
                {
                    tree.AddRange(Words(text.Value, TokenType.PatternWord));
                }
                else if (node is XElement element && IsAllowed(bot, element, response.ConceptType))
                {
                    var type = IsScript(element) ? TokenType.ScriptElement : TokenType.ConditionElement;
                    tree.Add(new Token { Type = type, Key = element.ToString(SaveOptions.DisableFormatting), Element = element });
                }
            }

            tree.Add(Keyword.DUMMY_THAT_REFERENCE);
            // Example: a public model with pattern "yes" and previous "do you like cats" gives
            // <pattern> yes, the that-marker, do you like cats, <condition>, *. A private concept
            // "pets" with pattern "yes" and no previous gives <pattern> yes, the that-marker, *,
            // <condition>, pets.
            if (previous != null || (response.ConceptType == ConceptType.Private && marker.Type != TokenType.Event))
            {
                tree.AddRange(Words(previous?.Value ?? Keyword.STAR, TokenType.PreviousWord));
                tree.Add(Keyword.DUMMY_TOPIC_REFERENCE);
                tree.AddRange(Words(response.ConceptType == ConceptType.Private ? response.Concept : Keyword.STAR, TokenType.ConceptWord));
            }

            graph.SavePath(tree, bot);
        }

        private static IEnumerable<Token> Words(string text, TokenType type)
        {
            return Utility.Text.GetWords(text).Select(word => new Token { Type = type, Key = word });
        }

        private static bool IsScript(XElement element)
        {
            return element.Name == "script" || element.Name == "js";
        }

        private static bool IsAllowed(SimlBot bot, XElement element, ConceptType conceptType)
        {
            var configuration = bot.Configuration;
            var isPrivate = conceptType == ConceptType.Private;
            // Scripts and conditions each need their general switch, and in a public concept also
            // their public switch.
            return IsScript(element)
                ? configuration.AllowScriptsInPattern && (isPrivate || configuration.AllowPublicScriptsInPattern)
                : configuration.AllowConditionsInPattern && (isPrivate || configuration.AllowConditionsInPublicPattern);
        }
    }
}
