/*
 * Byte-sized token kinds: a plain word or an entity.
 */
namespace Melrono.Bot.Oscova.Internal
{
    internal enum ExpressTokenType : byte
    {
        Word,
        Entity
    }
}
