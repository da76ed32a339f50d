/*
 * Re-scores, ranks and trims the intent results of one evaluation. Results whose text complexity
 * is below the highest one have their scores cut in place on the IntentResult objects passed in.
 * All results are then sorted by score, with three tie-breakers that end with
 * OverallTextEntityLevel. Duplicates by intent name are dropped, keeping the best-ranked one, and
 * at most MaxIntentCount results go into a new collection.
 */
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Represents the default result calibrator.
    /// </summary>
    public class ResultCalibrator : IResultCalibrator
    {
        /// <summary>
        /// Calibrates intent scores relative to their complexities.
        /// </summary>
        /// <param name="intents"></param>
        /// <returns></returns>
        public IntentCollection Calibrate(IntentCollection intents)
        {
            var intentFilter = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            //----------------------------------------------------------
            // Text Complexity

            double maxTextLevel = 0;
            // Token count of the first result that reaches the highest complexity; a later result
            // with an equal complexity does not replace it, because the test is strict.
            double maxLevelTokenCount = 0;

            foreach (var result in intents)
            {
                if (result.TextComplexity > maxTextLevel)
                {
                    maxTextLevel = result.TextComplexity;
                    maxLevelTokenCount = result.ExpressionInfo.Tokens.Count;
                }
            }

            foreach (var result in intents)
            {
                if (result.TextComplexity < maxTextLevel)
                {
                    // The penalty fraction is the complexity gap per token of the top expression.
                    // For example, a top complexity of 4 over 5 tokens and a complexity of 2 give
                    // 0.4, so a score of 0.8 drops by 0.32 to 0.48.
                    var complexity = (maxTextLevel - result.TextComplexity) / maxLevelTokenCount;

                    var score = result.Score * complexity;

                    result.Score -= score;
                }

                OscovaBot.Logger.Trace<ResultCalibrator>($"[RCLB: {result.Name} - {result.ExpressionInfo.Value} - {result.Score}]");
            }

            //----------------------------------------------------------
            // Order by relevance and select only the topmost

            var relevance = intents.OrderByDescending(x => x.Score)
                .ThenByDescending(x => x.Intent.Contexts.Count)
                .ThenByDescending(x => x.ExpressionInfo.RequiredEntityTypes.Count)
                .ThenByDescending(OverallTextEntityLevel);

            var results = relevance.ToList();

            //---------------------------------------
            // Filter out intents with same name

            foreach (var result in results.ToList())
            {
                var intentName = result.Intent.Name;

                // The loop runs over a copy so that the list itself can shrink. For each intent
                // name, compared case-insensitively, only the first and highest-ranked result is
                // kept.
                if (intentFilter.Contains(intentName))
                {
                    results.Remove(result);
                }
                else
                {
                    intentFilter.Add(intentName);
                }
            }

            var filtered = results.Take(intents.Bot.Configuration.MaxIntentCount);

            return new IntentCollection(intents.Bot, filtered);
        }

        /// <summary>
        /// Calculates the overall complexity of text-entities in the given result. 
        /// </summary>
        public double OverallTextEntityLevel(IntentResult result)
        {
            double level = 0;

            foreach (var entity in result.Entities.AllOfType<TextEntity>())
            {
                // Each text entity adds its confidence plus its matched token count. For example,
                // 0.8 with 2 tokens and 1.0 with 1 token sum to 4.8; a result with no text
                // entities scores 0.
                level += entity.Confidence + entity.MatchedTokenCount;
            }
            return level;
        }
    }
}
