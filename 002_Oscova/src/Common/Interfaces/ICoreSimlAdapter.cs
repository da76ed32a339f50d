/*
 * Base adapter contract: the XML tag it handles and whether it recurses.
 */
using System.Xml.Linq;

namespace Melrono.Bot.Common.Interfaces
{
    public interface ICoreSimlAdapter
    {
        bool IsRecursive { get; }
        XName TagName { get; }
    }
}
