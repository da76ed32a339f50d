/*
 * An entity with a settable type, a value, and an index.
 */
using System;

namespace Melrono.Bot.Oscova.Interfaces
{
    public interface IEntity
    {
        string Type { get; set; }

        string Value { get; }

        int Index { get; }
    }
}
