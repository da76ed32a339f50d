/*
 * Extracts entities from a request and returns them as a collection.
 */
using Melrono.Bot.Oscova.Collections;

namespace Melrono.Bot.Oscova.Delegates
{
    public delegate EntityCollection EntityExtractor(Request request);
}
