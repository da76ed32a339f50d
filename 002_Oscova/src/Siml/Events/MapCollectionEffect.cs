/*
 * Effects on a map collection: map added, removed, or updated, or the collection cleared.
 */
namespace Melrono.Bot.Siml.Events
{
    public enum MapCollectionEffect
    {
        MapAdded,
        MapRemoved,
        CollectionCleared,
        MapUpdated
    }
}
