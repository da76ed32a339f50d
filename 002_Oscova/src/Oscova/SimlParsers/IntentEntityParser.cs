using System.Xml.Linq;
using Melrono.Bot.Oscova.Attributes;

namespace Melrono.Bot.Oscova.SimlParsers
{

    /// <summary>
    /// Provides static methods to handle SIML entity Element
    /// </summary>
    internal static class IntentEntityParser
    {
        /// <summary>
        /// Parses the specified entity element.
        /// </summary>
        /// <param name="entityElement">entity element.</param>
        /// <returns></returns>
        public static EntityAttribute Parse(XElement entityElement)
        {
            // A Type attribute, when present, names the entity type. Otherwise the element's inner
            // text is taken as the type.
            return new EntityAttribute(entityElement.Attribute(SIML.Type)?.Value ?? entityElement.Value);
        }
    }
}
