/*
 * Byte-sized intent action kinds: responder, method, from an id, or unknown.
 */
namespace Melrono.Bot.Oscova.Collections
{
    public enum IntentActionType : byte
    {
        Responder,
        Method,
        FromId,
        Unknown
    }
}
