/*
 * Builds a PromptAttribute from a SIML prompt element, taking the message from its message
 * attribute or else the element's text; without a type attribute it logs a warning and returns
 * null.
 */
using System.Xml.Linq;
using Melrono.Bot.Oscova.Attributes;

namespace Melrono.Bot.Oscova.SimlParsers
{
    internal static class PromptParser
    {
        public static PromptAttribute Parse(XElement promptElement)
        {
            var messageAttribute = promptElement.Attribute(SIML.Message);

            var message = messageAttribute != null ? messageAttribute.Value : promptElement.Value;

            var typeAttribute = promptElement.Attribute(SIML.Type);
            if (typeAttribute == null)
            {
                OscovaBot.Logger.Warn("Prompt element must have a 'type' attribute specified. This element will be ignored.");
                return null;
            }

            return new PromptAttribute(typeAttribute.Value, message);
        }
    }
}
