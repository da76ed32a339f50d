using System.Xml.Linq;
using Melrono.Bot.Oscova.Attributes;

namespace Melrono.Bot.Oscova.SimlParsers
{

    /// <summary>
    /// Provides static methods to handle SIML Context Element
    /// </summary>
    internal static class ContextParser
    {
        /// <summary>
        /// Parses the specified Context element.
        /// </summary>
        /// <param name="contextElement">Context element.</param>
        /// <returns></returns>
        public static ContextAttribute Parse(XElement contextElement)
        {
            // An expression attribute takes precedence. Without it the element's inner text,
            // possibly empty, becomes the context.
            return new ContextAttribute(contextElement.Attribute(SIML.Expression)?.Value ?? contextElement.Value);
        }
    }
}
