/*
 * Scores how closely one request matches one expression of an intent. Score walks the expression's
 * tokens in order: word tokens are matched against the request tokens by similarity, and entity
 * tokens take an entity of the same type from the request or, when promptable, fall back to a
 * prompt score. The mean token score is then averaged with a Jaccard index of matched tokens
 * against the remaining request tokens. In Deep processing mode that rule score is blended with
 * the classifier's probability. Otherwise it may be averaged with word-vector similarity and
 * checked against per-intent minimum thresholds. AdjustConfidence folds text-entity confidences
 * into the classifier probability.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Oryzer.Convolution;
using Melrono.Utilities;
using Melrono.Utilities.Enumerations;

namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// The scoring system that scores a request to an intent and expression.
    /// </summary>
    internal sealed class ScoreEngine
    {
        /// <summary>
        /// The OscovaBot.
        /// </summary>
        private readonly OscovaBot _bot;

        /// <summary>
        /// Gets the bot.
        /// </summary>
        private OscovaBot Bot => _bot;

        /// <summary>
        /// The fallbacks.
        /// </summary>
        private readonly FallbackCollection _fallbacks;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScoreEngine"/> class.
        /// </summary>
        /// <param name="bot">The associated bot.</param>
        public ScoreEngine(OscovaBot bot)
        {
            _bot = bot;
            _fallbacks = new FallbackCollection();
        }

        /// <summary>
        /// Gets the fallbacks.
        /// </summary>
        public FallbackCollection Fallbacks => _fallbacks;

        /// <summary>
        /// Calculates the score of an intent and expression.
        /// </summary>
        /// <param name="request">The request string.</param>
        /// <param name="resultEntities">The entities in the request.</param>
        /// <param name="expressionInfo">The intent and expression info.</param>
        /// <returns>Returns a score of this intent and expression.</returns>
        public IntentResult Score(Request request, EntityCollection resultEntities, ExpressionInfo expressionInfo)
        {
            ScoreConfiguration scoringConfiguration = Bot.Configuration.Scoring;
            IntentResult emptyResult = IntentResult.Empty;
            var result = new IntentResult(expressionInfo);

            var intentInfo = expressionInfo.IntentInfo;
            var requestContext = request.User.Context;
            
            // Context and contextual-fallback rules are checked first, so an intent whose contexts
            // are not active is never scored.
            if (!intentInfo.IsViable(request, requestContext))
                return emptyResult;

            if (expressionInfo.IsEmpty)
                return emptyResult;

            if (string.IsNullOrEmpty(request.NormalizedText))
                return emptyResult;


            // Removals below act on these Clone results rather than on resultEntities and
            // request.Tokens directly.
            var remainingEntities = resultEntities.Clone();
            var remainingTextTokens = request.Tokens.Clone();
            double highestConfidence = 0;
            // ExpressionValueLength is set from the intent's context count, not from the
            // expression text.
            result.ExpressionValueLength = intentInfo.Contexts.Count;
            double totalScore = 0;
            var expressionTokenCount = expressionInfo.Tokens.Count;
            var parsedText = new List<string>();
            var formattedTokensFromExpression = new TokenCollection(Bot);

            foreach (var token in expressionInfo.Tokens)
            {
                switch (token.Type)
                {
                    case ExpressTokenType.Word:
                        // FindBestRelative returns the best similarity and outputs the matching
                        // request token. Only a positive similarity adds that token to the matched
                        // set.
                        var similarity = remainingTextTokens.FindBestRelative(token.Value, out var similarToken);
                        if (similarity > 0.0)
                            formattedTokensFromExpression.Add(similarToken);

                        parsedText.Add(token.Restore());
                        // The score grows by the similarity only when a token was found.
                        if (similarToken != null)
                            totalScore += similarity;
                        break;
                    case ExpressTokenType.Entity:
                        var tokenValue = token.Value;
                        var entity = remainingEntities.OfType(tokenValue);

                        if (entity == null)
                        {
                            // A required entity that cannot be prompted for rejects the whole
                            // expression.
                            if (!token.IsPromptable)
                            {
                                return emptyResult;
                            }

                            // Only the first missing entity's prompt message is kept when several
                            // are missing.
                            if (string.IsNullOrEmpty(result.PromptMessage))
                            {
                                result.PromptMessage = intentInfo.Prompts[tokenValue].Message;
                            }

                            var friendlyName = EntityDefinitionProvider.GetFriendlyName(tokenValue);
                            // The interpretation shows the entity's friendly name in place of text
                            // the user did not supply.
                            parsedText.Add(token.Restore(friendlyName));
                            // The missing entity counts toward both the achieved score and the
                            // maximum possible score.
                            totalScore += scoringConfiguration.PromptMissingEntityScore;
                            highestConfidence += scoringConfiguration.PromptMissingEntityScore;
                            break;
                        }

                        result.Entities.Add(entity);
                        // The matched entity is removed, so a second token of the same type must
                        // match a different entity.
                        remainingEntities.Remove(entity);
                        // The entity's own words from the request go into the interpretation and
                        // the matched set.
                        var utteranceTokens = remainingTextTokens.FindTokens(entity.Value);
                        foreach (var utteranceToken in utteranceTokens)
                        {
                            parsedText.Add(utteranceToken.Value);
                            formattedTokensFromExpression.Add(utteranceToken);
                        }

                        var entityWithConfidence = entity as TextEntity;
                        // A TextEntity contributes its confidence. Any other entity counts as a
                        // full match of 1.
                        if (entityWithConfidence != null)
                        {
                            totalScore += entityWithConfidence.Confidence;
                            highestConfidence += entityWithConfidence.Confidence;
                        }
                        else
                        {
                            totalScore++;
                            highestConfidence++;
                        }

                        break;
                }
            }

            // Restored expression words and matched request text are joined into a readable
            // interpretation.
            result.Interpretation = Bot.Language.Detokenizer.Detokenize(parsedText);

            // Stop words the expression did not match are dropped from the request tokens, so they
            // do not lower the Jaccard index below.
            foreach (var stopWord in Bot.Language.StopWords)
            {
                if (!formattedTokensFromExpression.Contains(stopWord))
                    remainingTextTokens.Remove(stopWord);
            }

            // The score is averaged over every expression token. For example, three tokens scoring
            // 1.0, 0.8 and 0.6 give 2.4 / 3 = 0.8.
            double absoluteScore = totalScore/ expressionTokenCount;


            result.MaxPossibleScore = highestConfidence;
            result.TextComplexity = formattedTokensFromExpression.Count;
            // The matched tokens and the remaining request tokens are compared as lower-case
            // strings.
            var jaccardIndex = Utility.Text.GetSimilarity(formattedTokensFromExpression.GetStringRepresentation().ToLower(),
                remainingTextTokens.GetStringRepresentation().ToLower(),
                ComparisonAlgorithm.JaccardIndex);

            // The rule score is the mean of the two measures. For example, 0.8 and a Jaccard index
            // of 0.6 give 0.7.
            var finalScore = (absoluteScore + jaccardIndex) / 2;

            result.Score = finalScore;

            if (request.Bot.Configuration.ProcessingMode == ProcessingMode.Deep)
            {
                if (intentInfo.CanMachineLearn)
                {
                    // A sample is built from the request tokens and the matched entities, and
                    // labelled with the intent name so the classifier scores that class.
                    Sample sample = SampleFactory.GetClassSample(request, expressionInfo,intentInfo, request.Tokens, result.Entities);
                    sample.ClassName = intentInfo.Name;
                    var confidence = Bot.Classifier.GetProbability(sample);

                    confidence = AdjustConfidence(confidence, result.Entities);

                    var ruleScoreDependency = scoringConfiguration.RuleScoreDependency;
                    // RuleScoreDependency weights the rule score against the classifier. For
                    // example, 0.7 with a rule score 0.7 and confidence 0.5 gives 0.49 + 0.15 =
                    // 0.64.
                    result.Score = (finalScore*ruleScoreDependency) + (confidence*(1- ruleScoreDependency));
                }
            }
            else
            {
                if (Bot.Language.WordVectors.IsLoaded)
                {
                    // Only the first class sample is compared with the user's sample.
                    List<Sample> classSamples = SampleFactory.GetClassSamples( intentInfo, expressionInfo);
                    Sample userSample =
                        SampleFactory.GetClassSample(
                            request,
                            expressionInfo,
                            intentInfo,
                            request.Tokens,
                            result.Entities);

                    var vectorSimilarity =
                        Bot.Language.WordVectors.GetSimilarity(
                            classSamples[0].Tokens,
                            userSample.Tokens);

                    result.Score = (finalScore + vectorSimilarity) / 2;
                }
                // Minimum scores come from an intent's MinScore and are checked only outside Deep
                // mode. A score below the threshold discards the match entirely.
                if (Bot.CustomThresholds.MinimumScores.TryGetValue(result.Name, out var threshold) && result.Score < threshold)
                {
                    OscovaBot.Logger.Trace($"Threshold for node {result.Name} is: " + threshold +". Score is: " + result.Score);
                    return IntentResult.Empty;
                }
            }
            // A score above 1 is replaced by MaxIntentScore instead of being clamped to 1.
            if (result.Score > 1)
                result.Score = scoringConfiguration.MaxIntentScore;

            return result;


        }

        /// <summary>
        /// Averages the confidence with the mean confidence of the text entities, if there are any.
        /// </summary>
        /// <param name="confidence">The confidence of the match found by the machine learning algorithm.</param>
        /// <param name="entityCollection"></param>
        /// <returns>Returns the adjusted confidence.</returns>
        private static double AdjustConfidence(double confidence, EntityCollection entityCollection)
        {
            int entityConfidenceCount = 0;
            double totalEntityConfidence = 0;
            foreach (var textEntity in entityCollection.AllOfType<TextEntity>())
            {
                entityConfidenceCount++;
                totalEntityConfidence += textEntity.Confidence;
            }

            // The average is taken before the count is checked. It is used only when at least one
            // text entity exists.
            var avgConfidence = totalEntityConfidence / entityConfidenceCount;

            if (entityConfidenceCount > 0)
            {
                // For example, confidence 0.6 with entity confidences 0.8 and 1.0 (average 0.9)
                // becomes 0.75.
                confidence = (confidence + avgConfidence) / 2;
            }
            return confidence;
        }

    }

}
