/*
 * Scores how well a user query matches a pattern that has already been split into tokens, and
 * picks the best-scoring pattern from a list of concept strings. GetSearchResult walks the item's
 * tokens in order. It finds each token in the remaining query text by regex, set lookup or word
 * pattern, and cuts the matched text out so later tokens cannot reuse it. Each match adds to a
 * gains total, and a match that starts before the previous one costs a penalty, or fails the item
 * in Hard mode. The score averages gains per pattern word with gains per query word.
 * GetBestMatchingConcept wraps each concept string in a SearchItem, scores it in Soft mode and
 * returns the top result's formatted value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Melrono.Bot.Common;
using Melrono.Utilities;

namespace Melrono.Bot.Siml.Search
{
    public sealed class SearchEngine : ISearchEngine
    {
        /// <summary>
        /// Get a search result in a <see cref="SearchQuery"/> given an item.
        /// </summary> 
        /// <param name="searchQuery"></param>
        /// <param name="searchItem"></param>
        /// <returns></returns>
        public SearchResult GetSearchResult(SearchQuery searchQuery, SearchItem searchItem)
        {
            // Any exception is logged and turned into SearchResult.Empty, so one failing token,
            // such as a set match that cannot be located, rejects only this item.
            try
            {
                SearchResult searchResult = new SearchResult();
                SimlBot bot = searchQuery.Request.Bot;
                ChatRequest request = searchQuery.Request;

                string query = searchQuery.Query;
                // For each match, gains adds the matched word count (1 for single-word token
                // types) when the match is in order, or that count minus DisorderPenalty when it
                // is out of order.
                double gains = 0;
                
                if (String.IsNullOrEmpty(query)) 
                    return SearchResult.Empty;

                // Holds the start index of the previous token's match in the shrinking query; the
                // next match is compared against it to detect out-of-order tokens.
                int lowestKey = 0;
                double disorderPenalty = searchQuery.DisorderPenalty;
                List<string> tokenFormattedResults = new List<string>();
                // Starts at the token count and grows by the extra words that a multi-word regex
                // or set match spans. For example, 3 tokens where a set matches "new york" gives 3
                // + (2 - 1) = 4.
                int queryCount = searchItem.Tokens.Count;

                foreach (SearchToken searchToken in searchItem.Tokens) // Go through each token.
                {
                    // A Regex token whose name is not registered with the bot matches none of the
                    // branches, so it adds no gains but still counts in queryCount.
                    if (searchToken.Type == SearchTokenType.Regex && (bot.RegularExpressions.Contains(searchToken.Value)))
                    {
                        MatchCollection matches = bot.RegularExpressions[searchToken.Value].Regex.Matches(query);
                        if (matches.Count == 0) 
                            return SearchResult.Empty;

                        Match match = Utility.Regex.GetBestRegexMatch(matches, query);
                        // Removing the span keeps later tokens from matching the same text, and it
                        // shifts the indices of everything after the span.
                        query = query.Remove(match.Index, match.Length);
                        searchResult.InputMatchList.Add(match.Value);

                        tokenFormattedResults.Add(searchToken.GetFormatted(match.Value));
                        int wordCount = GetWordCount(match.Value);
                        queryCount += (wordCount - 1);
                        
                        // Example: lowestKey is 5 and this match starts at 0. Hard mode rejects
                        // the item; Soft mode with a penalty of 0.5 and a two-word match adds 1.5.
                        if (match.Index >= lowestKey)
                        {
                            gains += wordCount;
                        }
                        else
                        {
                            if (searchQuery.Mode == SearchMode.Hard) return SearchResult.Empty;
                            gains += wordCount - disorderPenalty;
                        }
                        lowestKey = match.Index;
                    }
                    else if (searchToken.Type == SearchTokenType.Set)
                    {
                        // An empty result means no member of the named set was found in the
                        // remaining query, which rejects the item in either mode.
                        string match = bot.Sets.GetMatchString(request, searchToken.Value, query, true);
                        if (String.IsNullOrEmpty(match)) 
                            return SearchResult.Empty;

                        // The first case-insensitive occurrence is used as the match position and
                        // as the base for the order check.
                        int index = query.IndexOf(match, StringComparison.OrdinalIgnoreCase);
                        query = query.Remove(index, match.Length);
                        // Only regex and set captures go into InputMatchList; word-type tokens are
                        // matched but not recorded there.
                        searchResult.InputMatchList.Add(match);
                        int wordCount = GetWordCount(match);
                        queryCount += (wordCount - 1);
                        tokenFormattedResults.Add(searchToken.GetFormatted(match));

                        if (index >= lowestKey)
                        {
                            gains += wordCount;
                        }
                        else
                        {
                            if (searchQuery.Mode == SearchMode.Hard) return SearchResult.Empty;
                            gains += wordCount - disorderPenalty;
                        }
                        lowestKey = index;
                    }
                    else if (searchToken.Type == SearchTokenType.PriorityWord)
                    {
                        // A priority word is required: if it is missing, the item is rejected in
                        // Soft mode as well as Hard. The regex is rebuilt on every call.
                        Regex priorityWord = new Regex(string.Format(RegexPatterns.SearchModePriorityWord, searchToken.Value), RegexOptions.IgnoreCase);
                        Match match = priorityWord.Match(query);
                        if (!match.Success) 
                            return SearchResult.Empty;

                        query = query.Remove(match.Index, match.Length);
                        tokenFormattedResults.Add(searchToken.GetFormatted(match.Value));

                        if (match.Index >= lowestKey)
                        {
                            gains += 1;
                        }
                        else
                        {
                            if (searchQuery.Mode == SearchMode.Hard) return SearchResult.Empty;
                            gains += (1 - disorderPenalty);
                        }
                        lowestKey = match.Index;
                    }
                    else if (searchToken.Type == SearchTokenType.ChunkFrontWord)
                    {
                        // Same flow as a priority word, but it uses the front-chunk pattern
                        // template.
                        Regex chunkWord = new Regex(string.Format(RegexPatterns.SearchModeFrontWordChunk, searchToken.Value), RegexOptions.IgnoreCase);
                        Match match = chunkWord.Match(query);
                        if (!match.Success) 
                            return SearchResult.Empty;

                        query = query.Remove(match.Index, match.Length);

                        tokenFormattedResults.Add(searchToken.GetFormatted(match.Value));
                        if (match.Index >= lowestKey)
                        {
                            gains += 1;
                        }
                        else
                        {
                            if (searchQuery.Mode == SearchMode.Hard) return SearchResult.Empty;
                            gains += (1 - disorderPenalty);
                        }
                        lowestKey = match.Index;
                    }
                    else if (searchToken.Type == SearchTokenType.ChunkBackWord)
                    {
                        // Same flow as a priority word, but it uses the back-chunk pattern
                        // template.
                        Regex chunkWord = new Regex(string.Format(RegexPatterns.SearchModeBackWordChunk, searchToken.Value), RegexOptions.IgnoreCase);
                        Match match = chunkWord.Match(query);
                        if (!match.Success) 
                            return SearchResult.Empty;

                        query = query.Remove(match.Index, match.Length);
                        tokenFormattedResults.Add(searchToken.GetFormatted(match.Value));
                        if (match.Index >= lowestKey)
                        {
                            gains += 1;
                        }
                        else
                        {
                            if (searchQuery.Mode == SearchMode.Hard) return SearchResult.Empty;
                            gains += (1 - disorderPenalty);
                        }
                        lowestKey = match.Index;
                    }
                    else if (searchToken.Type == SearchTokenType.Word)
                    {
                        // Uses the same pattern template as a priority word, but the regex comes
                        // from RegexProvider's compiled cache.
                        Regex word = RegexProvider.GetCompiledRegex(string.Format(RegexPatterns.SearchModePriorityWord, searchToken.Value), RegexOptions.IgnoreCase);
                        Match match = word.Match(query);
                        if (!match.Success)
                        {
                            // A missing plain word rejects the item only in Hard mode, and only
                            // when the word is not in CommonWords. Otherwise it just earns no
                            // gains.
                            if (searchQuery.Mode == SearchMode.Hard && (!searchQuery.CommonWords.Contains(searchToken.Value)))
                            {
                                return SearchResult.Empty;
                            }

                            // An unmatched word still appears in the formatted output, so Value
                            // always has one entry per handled token.
                            tokenFormattedResults.Add(searchToken.GetFormatted(searchToken.Value));
                        }
                        else
                        {
                            query = query.Remove(match.Index, match.Length);
                            // The token's own value is formatted, not match.Value, so the output
                            // keeps the pattern's spelling.
                            tokenFormattedResults.Add(searchToken.GetFormatted(searchToken.Value));
                            if (match.Index >= lowestKey)
                            {
                                gains += 1;
                            }
                            else
                            {
                                if (searchQuery.Mode == SearchMode.Hard) return SearchResult.Empty;
                                gains += (1 - disorderPenalty);
                            }
                            lowestKey = match.Index;
                        }
                    }
                }
                
                //--------------------------------------------------------
                //Calculate score
                //--------------------------------------------------------
                double precision = gains / queryCount;
                // Example: gains 3, queryCount 4 and WordCount 6 give precision 0.75, recall 0.5
                // and a score of 0.625. With no tokens, queryCount is 0 and double division yields
                // NaN instead of throwing.
                double recall = gains / searchQuery.WordCount;
                searchResult.Score = (precision + recall) / 2;
                // Stores the original query, not the remainder left after the removals.
                searchResult.Query = searchQuery.Query;
                searchResult.Value = BuildResults(tokenFormattedResults);
                
                return searchResult;
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
                return SearchResult.Empty;
            }
        }

        private static int GetWordCount(string s)
        {
            // Splits on single spaces only, so "new york" counts 2 and consecutive spaces add
            // empty entries to the count.
            return s.Split(' ').Length;
        }

        private static string BuildResults(IEnumerable<string> s)
        {
            return string.Join(" ", s);
        }

        /// <summary>
        /// Soft mode lets out-of-order or missing plain words lower the score instead of rejecting
        /// the concept.
        /// </summary>
        internal static string GetBestMatchingConcept(ChatRequest request,string userInput, List<string> currentConcepts)
        {
            List<SearchItem> searchItems = new List<SearchItem>();

            foreach (string s in currentConcepts)
            {
                SearchItem item = new SearchItem(s);
                searchItems.Add(item);
            }

            List<SearchResult> searchResults = new List<SearchResult>();
            SearchQuery query = new SearchQuery(request, userInput) { Mode = SearchMode.Soft };

            foreach (SearchItem searchItem in searchItems)
            {
                // Calls the bot's configured SearchEngine rather than this instance.
                SearchResult result = request.Bot.SearchEngine.GetSearchResult(query, searchItem);
                searchResults.Add(result);
            }
            // OrderByDescending is stable, so concepts with equal scores keep their order from
            // currentConcepts.
            List<SearchResult> sortedResults = searchResults.OrderByDescending(item => item.Score).ToList();
            string resultConcept;
            
            // There is one result per concept, so the else branch runs only for an empty list,
            // where FirstOrDefault returns null. A top result that is SearchResult.Empty still has
            // its Value returned.
            if (sortedResults.Count > 0)
            {
                resultConcept = sortedResults[0].Value;
            }
            else
            {
                resultConcept = currentConcepts.FirstOrDefault();
            }
            return resultConcept;
        }
    }
}
