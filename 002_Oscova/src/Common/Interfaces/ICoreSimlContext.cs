/*
 * A context that holds a current XML element and can clone itself as T.
 */
using System.Xml.Linq;

namespace Melrono.Bot.Common.Interfaces
{
    public interface ICoreSimlContext<out T>
    {
        XElement Element { get; set; }
        T Clone();
    }
}
