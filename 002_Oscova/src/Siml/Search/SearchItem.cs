/*
 * Turns a pattern string into an ordered list of SearchTokens, one per word whose core text is not
 * empty. The token type comes from the word's notation: set, regular expression, priority word,
 * front chunk, back chunk, or else a plain word. Each token keeps the core text as its value, plus
 * a meta template in which the core is replaced by {0}, so the surrounding decoration can be
 * rebuilt when formatting. The plain-pattern flag stays true only while every token is a plain
 * word.
 */
using System;
using System.Collections.Generic;

using Melrono.Utilities;

namespace Melrono.Bot.Siml.Search
{
    /// <summary>
    /// A search item represents a pattern split into search tokens.
    /// </summary>
    public class SearchItem
    {
        private readonly string _pattern;
        private readonly List<SearchToken> _tokens;
        private readonly bool _isPlainPattern;

        /// <summary>
        /// Creates a search item from a pattern.
        /// </summary>
        /// <param name="pattern"></param>
        public SearchItem(string pattern)
        {
            _pattern = pattern;
            _tokens = new List<SearchToken>();
            // Starts true; any word with special notation sets it to false.
            _isPlainPattern = true;
            
            var words = Utility.Text.GetWords(pattern);
            char[] escapedCharacters = { '@', '[', ']', '-', '^', ':' };

            foreach (string word in words)
            {
                string coreWord = Utility.Text.GetSafeAlphaNumeric(word, escapedCharacters);
                // A word whose core comes back empty produces no token and is not counted.
                if (String.IsNullOrEmpty(coreWord)) continue;
                    
                // Replace swaps every occurrence of the core. For example, if the core of "hello?"
                // is "hello", meta becomes "{0}?".
                string meta = word.Replace(coreWord, "{0}");
                // The order of checks matters: prefix notations are tested before the back-chunk
                // suffix, so a word carrying both is classified by its prefix.
                if (word.StartsWith(SimlSyntax.SetPattern.GetString(SimlSyntax.Tag.Siml20))) // Set word.
                {
                    _isPlainPattern = false;
                    SearchToken token = new SearchToken(coreWord.Trim('[', ']'), meta, SearchTokenType.Set);
                    Tokens.Add(token);
                }
                else if (word.StartsWith(SimlSyntax.RegularExpressionNotation.GetString(SimlSyntax.Tag.Siml20))) // Regular expression word.
                {
                    _isPlainPattern = false;
                    // Substring(1) drops exactly one leading character, the notation character,
                    // from the core.
                    SearchToken token = new SearchToken(coreWord.Substring(1), meta, SearchTokenType.Regex);
                    Tokens.Add(token);
                }
                else if (word.StartsWith(SimlSyntax.PriorityWordNotation.GetString(SimlSyntax.Tag.Siml20))) // Priority search word.
                {
                    _isPlainPattern = false;
                    SearchToken token = new SearchToken(coreWord.Substring(1), meta, SearchTokenType.PriorityWord);
                    Tokens.Add(token);
                }
                else if (word.StartsWith(SimlSyntax.ChunkFrontWord.GetString(SimlSyntax.Tag.Siml20))) // Chunk search words.
                {
                    _isPlainPattern = false;
                    // TrimStart removes every leading '-', not only one.
                    SearchToken token = new SearchToken(coreWord.TrimStart('-'), meta, SearchTokenType.ChunkFrontWord);
                    Tokens.Add(token);
                }
                else if (word.EndsWith(SimlSyntax.ChunkBackWord.GetString(SimlSyntax.Tag.Siml20))) // Chunk search words.
                {
                    _isPlainPattern = false;
                    SearchToken token = new SearchToken(coreWord.TrimEnd('-'), meta, SearchTokenType.ChunkBackWord);
                    Tokens.Add(token);
                }
                else
                {
                    SearchToken token = new SearchToken(coreWord, meta, SearchTokenType.Word);
                    Tokens.Add(token);
                }
            }
        }

        public string Pattern => _pattern;

        public List<SearchToken> Tokens => _tokens;

        /// <summary>
        /// True only when no word carried set, regex, priority or chunk notation.
        /// </summary>
        public bool IsAtomic => _isPlainPattern;
    }
}
