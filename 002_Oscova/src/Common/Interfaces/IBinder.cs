/*
 * Binds an XML node into a context of the generic context type.
 */
using System.Xml.Linq;

namespace Melrono.Bot.Common.Interfaces
{
    public interface IBinder<in TSimlContext> where TSimlContext : ICoreSimlContext<TSimlContext>
    {
        void Bind(TSimlContext simlContext, XNode node);
    }
}
