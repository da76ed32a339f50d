/*
 * Holds the XML element being parsed and a parameter collection.
 */
using System.Xml.Linq;
using Melrono.Bot.Oscova.Collections;

namespace Melrono.Bot.Common
{
    public class ParserContext
    {
        public ParserContext()
        {
            Element = null;
            Parameters = new GenericCollection<object>();
        }

        public XElement Element { get; set; }

        public GenericCollection<object> Parameters { get; private set; }

        public ParserContext Clone()
        {
            // The copy reuses the same Parameters instance, so parameters added through either
            // context are seen by both; only Element can then differ independently.
            return new ParserContext
            {
                Element = Element,
                Parameters = Parameters
            };
        }
    }
}
