/*
 * Extends a SearchResult, built from an existing one through the base constructor, with the
 * ExampleItem it matched. ChatRequest stores this type in its ExampleResult property.
 */
using Melrono.Bot.Siml.Collections;
using Melrono.Bot.Siml.Search;

namespace Melrono.Bot.Siml
{
    public class ExampleResult : SearchResult
    {
        private readonly ExampleItem _exampleItem;

        public ExampleResult(SearchResult searchResult, ExampleItem exampleItem)
            : base(searchResult)
        {
            _exampleItem = exampleItem;
        }
        public ExampleItem Example
        {
            get { return _exampleItem; }
        }
    }
    
}
