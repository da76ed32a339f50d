using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Melrono.Utilities;
using Melrono.Utilities.Enumerations;
using Melrono.Utilities.Extensions;
using Utility = Melrono.Utilities.Utility;

namespace Melrono.Bot.Oscova.Collections
{
	/// <summary>
	/// An object that represents a collection of WordToken
	/// </summary>
	public class TokenCollection : Collection<WordToken>
	{
		private readonly OscovaBot _bot;

		/// <summary>
		/// Initializes a new <see cref="TokenCollection"/> instance
		/// </summary>
		/// <param name="bot">The bot</param>
		public TokenCollection(OscovaBot bot)
		{
			_bot = bot;
		}

        /// <summary>
        /// Gets the bot to which this TokenCollection belongs
        /// </summary>
        public OscovaBot Bot => _bot;

		/// <summary>
		/// Creates a TokenCollection from the normalized text and word list
		/// </summary>
		/// <param name="bot">The bot</param>
		/// <param name="normalizedText">The normalized text</param>
		/// <param name="wordList">The word list</param>
		/// <returns>A new instance of TokenCollection with respect to the provided arguments</returns>
		public static TokenCollection Create(OscovaBot bot, string normalizedText, IEnumerable<string> wordList)
		{
			var tokens = new TokenCollection(bot);
			var uniqueIdGenerator = new Utilities.Components.UidGenerator();

			var phrase = normalizedText;

			foreach (var word in wordList)
			{
				// Index is -1 when the word is not found (ordinal, case-sensitive) in what is left
				// of the phrase.
				var token = new WordToken
				{
					Value = word,
					Stem = bot.Language.Stemmer.Stem(word),
					Index = phrase.IndexOf(word, StringComparison.Ordinal)
				};

				// The word is swapped for a placeholder of the same length, so a repeated word
				// gets the index of its next occurrence. The text's length also stays the same, so
				// later indices still match normalizedText. Example: in "no no", the first "no"
				// gets index 0 and the second gets 3.
				phrase = Utility.Text.ReplaceFirst(phrase, word, uniqueIdGenerator.GetUid(word.Length));

				tokens.Add(token);
			}

			return tokens;
		}

        /// <summary>
		/// Returns true if the token list contains the given string
		/// </summary>
		/// <param name="value">The string</param>
		/// <returns></returns>
		public bool Contains(string value)
        {
            // A null or empty value is never contained. Otherwise the match is on the whole value,
            // ignoring case.
            if (!string.IsNullOrEmpty(value))
            {
                // Search for any token that is similar to the provided value.
                foreach (var token in this)
                {
                    if (token.Value.Equals(value, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }

            return false;
        }

		
        /// <summary>
		/// Finds the best relative token with respect to the provided word from the token collection.
		/// </summary>
		/// <param name="expressionWord">The word to be compared.</param>
		/// <param name="token">The best found token.</param>
		/// <returns>Coefficient of the best match</returns>
		public double FindBestRelative(string expressionWord, out WordToken token)
		{
			Language language = Bot.Language;
			string expressionStem = language.Stemmer.Stem(expressionWord);

			// An exact match, ignoring case, wins at once with the top score of 1.
			if (Find(expressionWord, out token))
			{
				return 1d;
			}

			// Tokens are tried in order, and the first token that meets any rule is returned, not
			// the best one. The checks run in order: exact word, same stem, synonym of the word,
			// synonym of the stem.
			foreach (var wordToken in this)
			{
				//
				// Find the synonyms of the words
				//
				HashSet<string> expressionSynonyms = null;
				HashSet<string> stemSynonyms = null;

				if (this.Bot.Language.Vocabulary.Contains(expressionWord))
				{
					expressionSynonyms = this.Bot.Language.Vocabulary[expressionWord].Synonyms;
				}

				if (this.Bot.Language.Vocabulary.Contains(expressionStem))
				{
					stemSynonyms = this.Bot.Language.Vocabulary[expressionStem].Synonyms;
				}

				if (wordToken.Value.Equals(expressionWord, StringComparison.OrdinalIgnoreCase))
				{
					token = wordToken;
					return 1d;
				}

				if (wordToken.Stem.Equals(expressionStem, StringComparison.OrdinalIgnoreCase))
				{
					//
					// Phrase and this token are using different words, but they have the same stem.
					//
					token = wordToken;
					// The score compares the expression word with its own stem, not with the
					// token. So every stem match for the same word gets the same score.
					return Utility.Text.GetSimilarity(expressionWord, expressionStem, ComparisonAlgorithm.Jaccard);
				}

				// Synonym sets ignore case, so a token matches a synonym in any casing.
				if (expressionSynonyms != null && expressionSynonyms.Contains(wordToken.Value))
				{
					token = wordToken;
					return 1;
				}

				if (stemSynonyms != null && stemSynonyms.Contains(wordToken.Value))
				{
                    token = wordToken;
					return Utility.Text.GetSimilarity(expressionWord, expressionStem, ComparisonAlgorithm.Jaccard);
				}
			}

			//
			// Try to find a synonym using WordNet database.
			//

			WordToken synonymToken = null;
			double maxSimilarityCoefficient = 0;

			// The WordNet pass runs only when the database is loaded. It keeps the highest value
			// score first, then lets a stem score replace it only if that score is strictly
			// higher. On a tie, the earlier candidate wins.
			if (language.WordNet.IsLoaded)
			{
				foreach (var candidate in this)
				{
					var wordValue = candidate.Value;
					float similarityCoefficient = language.WordNet.GetWordSimilarity(expressionWord, wordValue);

					if (similarityCoefficient > maxSimilarityCoefficient)
					{
						maxSimilarityCoefficient = similarityCoefficient;
						synonymToken = candidate;
					}
				}


				foreach (var candidate in this)
				{
					var wordStem = candidate.Stem;
					float similarityCoefficient = language.WordNet.GetWordSimilarity(expressionStem, wordStem);

					if (similarityCoefficient > maxSimilarityCoefficient)
					{
						maxSimilarityCoefficient = similarityCoefficient;
						synonymToken = candidate;
					}
				}

				// If every score is zero, this counts as no match, so the method falls through and
				// returns a null token.
				if (maxSimilarityCoefficient > 0)
				{
					token = synonymToken;
					return maxSimilarityCoefficient;
				}
			}

			//
			// No match!
			//
			token = null;
			return 0;
		}

		/// <summary>
		/// Removes the given word from collection
		/// </summary>
		/// <param name="word">The word</param>
		public bool Remove(string word)
        {
            // Only the first token that matches, ignoring case, is removed. Returns false when
            // there is none.
            return Find(word, out WordToken wordToken) && Remove(wordToken);
		}

        private bool Find(string s, out WordToken wordToken)
        {
            foreach (var wordTok in this)
            {
                if (wordTok.Value.Equals(s, StringComparison.OrdinalIgnoreCase))
                {
                    wordToken = wordTok;
                    return true;
                }
            }

            wordToken = null;
            return false;
        }

        /// <summary>
        /// Creates a copy of this <see cref="TokenCollection"/> instance.
        /// </summary>
        /// <returns>A copy of this <see cref="TokenCollection"/> instance</returns>
        public TokenCollection Clone()
        {
            // Each token is rebuilt, so editing a token in the clone leaves this collection
            // unchanged. The bot is shared.
            var tokenCollection = new TokenCollection(this.Bot);

            foreach (var token in this)
            {
                var newToken = new WordToken(token.Value, token.Stem, token.Index);
                tokenCollection.Add(newToken);
            }

            return tokenCollection;
        }

        /// <summary>
        /// Removes all the tokens in the token collection that fit in the <paramref name="startIndex" /> and <paramref name="endIndex" />
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="endIndex">The end index.</param>
        public void Remove(int startIndex, int endIndex)
        {
            // Matches are collected first, because removing items while enumerating the collection
            // would throw.
            List<WordToken> tokensToBeRemoved = new List<WordToken>();

            foreach (var token in this)
            {
                // A token is removed only if it lies wholly between startIndex and endIndex. A
                // token that only overlaps the range is kept.
                if (token.Index < startIndex)
                    continue;

                if (token.EndIndex > endIndex)
                    continue;

                tokensToBeRemoved.Add(token);
            }

            foreach (var token in tokensToBeRemoved)
            {
                this.Remove(token);
            }
        }

        /// <summary>
        /// Finds a list of tokens that fits in the given phrase. That is, the tokens that make up <paramref name="phrase"/>
        /// </summary>
        /// <param name="phrase">The phrase.</param>
        /// <returns></returns>
        public List<WordToken> FindTokens(string phrase)
        {
            List<WordToken> foundTokens = new List<WordToken>();

            var words = Bot.Language.Tokenizer.Tokenize(phrase).ToList();
            // Finds where the phrase's words appear as a run of tokens in a row, ignoring case. -1
            // means no such run.
            int firstIndex = this.SubListIndex<WordToken, string>(words, (k, s) => k.Value.Equals(s, StringComparison.OrdinalIgnoreCase));

            if (firstIndex == -1)
                return foundTokens;

            // Takes exactly as many tokens as the phrase has words, starting at the first one that
            // matches.
            for (int i = firstIndex; i < firstIndex + words.Count; i++)
            {
                foundTokens.Add(this[i]);
            }

            return foundTokens;
        }

        /// <summary>
        /// The first matched token takes the replacement as its value and keeps its Index. The
        /// other matched tokens are removed. If the phrase is not found, nothing changes.
        /// </summary>
        public void FindAndReplace(string phrase, string replacement)
        {
            var tokens = FindTokens(phrase);

            for (int i = 0; i < tokens.Count; i++)
            {
                if (i == 0)
                    tokens[i].Value = replacement;
                else
                    Remove(tokens[i]);
            }
        }

        /// <summary>
        /// Rebuilds text from the tokens' current values, in collection order.
        /// </summary>
        internal string GetStringRepresentation()
        {
            var words = this.Select(k => k.Value).ToList();
            return _bot.Language.Detokenizer.Detokenize(words);
        }
	}
}
