/*
 * Byte-sized token kinds: concept, previous, and pattern with word variants, plus condition and
 * script elements, end, event, and none.
 */
namespace Melrono.Bot.Siml.Graph
{
    public enum TokenType : byte
    {
        Concept,
        ConceptWord,
        Previous,
        PreviousWord,
        Pattern,
        PatternWord,
        ConditionElement,
        ScriptElement,
        End,
        Event,
        None
    }
}
