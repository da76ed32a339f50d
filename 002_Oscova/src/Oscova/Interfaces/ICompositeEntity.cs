/*
 * An entity that also holds a collection of child entities.
 */
using Melrono.Bot.Oscova.Collections;

namespace Melrono.Bot.Oscova.Interfaces
{
    public interface ICompositeEntity : IEntity
    {
        EntityCollection Children { get; }
    }
}
