/*
 * Processes an entity collection with the given recognizer collection.
 */
using Melrono.Bot.Oscova.Collections;

namespace Melrono.Bot.Oscova.Interfaces
{
    public interface IOverlapManager
    {
        void Process(RecognizerCollection recognizers, EntityCollection entities);
    }
}
