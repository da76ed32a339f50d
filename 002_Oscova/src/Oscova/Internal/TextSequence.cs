using System;
using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;

namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// Free text taken for an entity token of an expression: the request words between the expression words
    /// that stand just before and just after the token, less the words other entities cover.
    /// </summary>
    internal class TextSequence
    {
        private readonly ExpressToken _token;
        private readonly ExpressToken _before;
        private readonly ExpressToken _after;

        public TextSequence(List<ExpressToken> tokens, int index)
        {
            _token = tokens[index];
            // Only a neighbouring Word token bounds the text; a neighbouring entity leaves that
            // side open.
            _before = index > 0 && tokens[index - 1].Type == ExpressTokenType.Word ? tokens[index - 1] : null;
            _after = index + 1 < tokens.Count && tokens[index + 1].Type == ExpressTokenType.Word ? tokens[index + 1] : null;
        }

        /// <summary>
        /// Gets the text entity found in the request; its confidence is 0 when no text was found.
        /// </summary>
        public TextEntity GetTextMatch(Request request, EntityCollection entities)
        {
            var scoring = request.Bot.Configuration.Scoring;
            var words = request.Tokens;
            var match = new TextEntity { Type = _token.Value };

            // With no bounding word on either side, the text is isolated and starts from the
            // configured confidence.
            double confidence = _before == null && _after == null ? scoring.IsolatedTextEntityConfidence : 1;
            // If the opening word is absent, before stays -1 and the text starts at word 0.
            int before = _before == null ? -1 : Find(words, _before.Value, 0);
            if (_before != null && before < 0)
            {
                confidence *= scoring.PromptModeMissingWord;
            }
            int start = before + 1;
            // The closing word is searched only after the opening word.
            int end = _after == null ? words.Count : Find(words, _after.Value, start);
            if (end < 0)
            {
                // The closing word is missing, or stands before the text: out of order.
                confidence *= Find(words, _after.Value, 0) < 0 ? scoring.PromptModeMissingWord : scoring.TextEntityDisorderPenalty;
                end = words.Count;
            }

            var captured = new List<WordToken>();
            for (int i = start; i < end; i++)
            {
                var word = words[i];
                // Words inside another entity's span are skipped. Value below still runs from the
                // first to the last captured word, with any gaps included.
                if (!entities.Any(e => e.Index >= 0 && word.Index >= e.Index && word.Index < e.Index + e.Value.Length))
                {
                    captured.Add(word);
                }
            }
            if (captured.Count == 0)
            {
                // Returned with only Type set; Confidence keeps its default of 0.
                return match;
            }

            var last = captured[captured.Count - 1];
            match.Index = captured[0].Index;
            // Token Index is an offset into NormalizedText: "new" at 4 and "york" at 8 give
            // Substring(4, 8 + 4 - 4), which is "new york".
            match.Value = request.NormalizedText.Substring(match.Index, last.Index + last.Value.Length - match.Index);
            match.MatchedTokenCount = captured.Count;
            match.Confidence = confidence;
            return match;
        }

        private static int Find(TokenCollection words, string value, int from)
        {
            for (int i = from; i < words.Count; i++)
            {
                if (string.Equals(words[i].Value, value, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
