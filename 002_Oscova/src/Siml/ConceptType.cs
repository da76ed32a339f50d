/*
 * Concept kinds: Public and Private.
 */
namespace Melrono.Bot.Siml
{
    public enum ConceptType
    {
        Public,
        Private
    }
}
