/*
 * An adapter collection that adds lookup by XName, a contains check by string name, and bulk add.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Melrono.Bot.Common.Interfaces
{
    public interface ISimlAdapterCollection<T> : ICollection<T> where T : ICoreSimlAdapter
    {
        T this[XName xname] { get; }

        bool Contains(string name);
        void AddRange(params T[] handlers);
    }
}
