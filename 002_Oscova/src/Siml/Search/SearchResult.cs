/*
 * Holds one search hit: the matched value, the query that produced it, its score and the list of
 * inputs it matched.
 */
using System.Collections.Generic;

namespace Melrono.Bot.Siml.Search
{
    public class SearchResult
    {
        private double _mScore;
        private string _mQuery;
        private string _mValue;
        private readonly List<string> _mInputMatchList;

        /// <summary>
        /// A single shared instance with zero score and empty strings, created once by the static
        /// constructor.
        /// </summary>
        public static readonly SearchResult Empty;

        static SearchResult()
        {
            Empty = new SearchResult();
        }
        public SearchResult()
        {
            Score = 0.0;
            Query = string.Empty;
            Value = string.Empty;
            _mInputMatchList = new List<string>();
        }

        /// <summary>
        /// Copy constructor: the match list is copied into a new list, so changing one result's
        /// list does not change the other.
        /// </summary>
        public SearchResult(SearchResult searchResult)
        {
            Score = searchResult.Score;
            Query = searchResult.Query;
            Value = searchResult.Value;
            _mInputMatchList = new List<string>(searchResult.InputMatchList);
        }

        public double Score { get { return _mScore; } set => _mScore = value; }

        public string Query { get { return _mQuery; } set => _mQuery = value; }

        public string Value { get { return _mValue; } set => _mValue = value; }

        public List<string> InputMatchList => _mInputMatchList;

        public override string ToString()
        {
            // Shows the value, then the query, then the score to three decimals, e.g. [hello : hi
            // : 0.750].
            return $"[{Value} : {Query} : {Score:0.000}]";
        }
    }
}
