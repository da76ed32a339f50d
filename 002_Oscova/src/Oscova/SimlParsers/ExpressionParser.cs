using System.Xml.Linq;
using Melrono.Bot.Oscova.Attributes;

namespace Melrono.Bot.Oscova.SimlParsers
{
    /// <summary>
    /// Provides static methods to handle SIML Expression Element
    /// </summary>
    internal static class ExpressionParser
    {
        /// <summary>
        /// Parses the specified expression element.
        /// </summary>
        /// <param name="expressionElement">Expression element.</param>
        /// <returns></returns>
        public static ExpressionAttribute Parse(XElement expressionElement)
        {
            var attribute = new ExpressionAttribute();

            var expressionValue = expressionElement.Attribute(SIML.Text);
            // The Text attribute takes precedence. If it is absent, the element's concatenated
            // inner text is used, which is an empty string for an empty element.
            attribute.Value = expressionValue?.Value ?? expressionElement.Value;

            return attribute;
        }

    }

}
