/*
 * Produces a search result for a query against one search item.
 */
namespace Melrono.Bot.Siml.Search
{
    public interface ISearchEngine
    {
        SearchResult GetSearchResult(SearchQuery searchQuery, SearchItem searchItem);
    }
}
