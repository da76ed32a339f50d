/*
 * Byte-sized intent kinds, including prompt, dynamic, and two fallback kinds.
 */
namespace Melrono.Bot.Oscova.Internal
{
    internal enum IntentType : byte
    {
        UserDeclared,
        Prompt,
        Dynamic,
        DefaultFallback,
        ContextualFallback
    }
}
