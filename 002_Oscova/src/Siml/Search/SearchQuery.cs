/*
 * Bundles a search text with the bot's search settings: mode, base score, maximum result count,
 * disorder penalty and common words. The constructor starts from the defaults and replaces each
 * one with the bot setting when the stored text parses. Equals compares these values to decide
 * whether two queries count as the same.
 */
using System;
using System.Collections.Generic;
using Melrono.Utilities.Extensions;

namespace Melrono.Bot.Siml.Search
{
    public class SearchQuery
    {
        public const double DefaultBaseScore = 0.4;
        public const int DefaultMaxCount = 5;
        public const double DefaultDisorderPenalty = 0.4;
        private SearchMode _mMode;
        private readonly ChatRequest _mRequest;
        private readonly string _mQuery;
        private readonly int _mWordCount;
        private double _mBaseScore;
        private double _mDisorderPenalty;
        private int _mMaxCount;
        private readonly HashSet<string> _mCommonWords;

        public SearchMode Mode { get { return _mMode; } set => _mMode = value; }

        public SearchQuery(ChatRequest request, string query)
        {
            SimlBot bot = request.Bot;
            _mRequest = request;
            _mQuery = query;
            // Words are counted by splitting on single spaces, so "a  b" counts 3 and an empty
            // query counts 1.
            _mWordCount = query.Split(' ').Length;
            Mode = SearchMode.Soft;
            BaseScore = DefaultBaseScore;
            // No bot setting is read for the disorder penalty, so it stays 0.4 unless the property
            // is set later.
            DisorderPenalty = DefaultDisorderPenalty;
            MaxCount = DefaultMaxCount;
            _mCommonWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            SearchMode searchMode;
            // ignoreCase is false, so the mode name must match the enum name exactly; numeric text
            // also parses, and anything unparsable keeps Soft.
            if (Enum.TryParse(bot.Settings["SearchMode"].Value, false, out searchMode)) Mode = searchMode;

            double baseScore;
            // double.TryParse uses the current culture, so under a comma-decimal culture "0.5"
            // fails and the score stays 0.4.
            if (double.TryParse(bot.Settings["SearchBaseScore"].Value, out baseScore)) BaseScore = baseScore;

            int maxCount;
            if (int.TryParse(bot.Settings["SearchMaxCount"].Value, out maxCount)) MaxCount = maxCount;

            // Common words compare case-insensitively, so "The" and "the" are one entry.
            if (request.Bot.Settings.Contains("CommonWords"))
                _mCommonWords = new HashSet<string>(request.Bot.Settings["CommonWords"].List, StringComparer.OrdinalIgnoreCase);
        }

        public ChatRequest Request => _mRequest;

        public string Query => _mQuery;

        public int WordCount => _mWordCount;

        public double BaseScore { get { return _mBaseScore; } set => _mBaseScore = value; }

        public double DisorderPenalty { get { return _mDisorderPenalty; } set => _mDisorderPenalty = value; }

        public int MaxCount { get { return _mMaxCount; } set => _mMaxCount = value; }

        public HashSet<string> CommonWords => _mCommonWords;

        internal bool Equals(SearchQuery sq)
        {
            // Doubles are compared through IsNotEqualTo, and common words only by count, so two
            // sets of the same size match even with different words; Mode and Request are not
            // compared.
            return !BaseScore.IsNotEqualTo(sq.BaseScore) && Query == sq.Query && WordCount == sq.WordCount && MaxCount == sq.MaxCount && !DisorderPenalty.IsNotEqualTo(sq.DisorderPenalty) && CommonWords.Count == sq.CommonWords.Count;
        }
    }
}
