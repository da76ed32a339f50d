/*
 * Parses elements with the given tag name into a parser context.
 */
using System.Xml.Linq;

namespace Melrono.Bot.Common.Interfaces
{
    public interface ISimlParser
    {
        XName TagName { get; }
        void Parse(XElement element, ParserContext context);
    }
}
