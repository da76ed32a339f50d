/*
 * Wildcard kinds: none, ranged, or strict.
 */
namespace Melrono.Bot.Siml.Graph
{
    public enum WildcardType
    {
        None,
        Ranged,
        Strict
    }
}
