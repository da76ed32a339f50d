/*
 * Parses a request into entities of the recognizer's EntityType.
 */
using Melrono.Bot.Oscova.Collections;

namespace Melrono.Bot.Oscova.Interfaces
{
    public interface IEntityRecognizer
    {
        string EntityType { get;  }

        EntityCollection Parse(Request request);
    }
}
