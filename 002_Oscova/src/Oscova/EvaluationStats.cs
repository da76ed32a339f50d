using System;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Represents diagnostics of evaluation process.
    /// </summary>
    public class EvaluationStats
    {
        private readonly EvaluationResult _evaluationResult;
        private TimeSpan _processingTime;

        /// <summary>
        /// Only ProcessingTime is stored here. The other times are read from the result's request
        /// on each access, and EntityExtractionTime comes from CategorizationProcessTime.
        /// </summary>
        internal EvaluationStats(EvaluationResult evaluationResult) => _evaluationResult = evaluationResult;

        /// <summary>
        /// Gets elapsed processing time of evaluation. 
        /// </summary>
        public TimeSpan ProcessingTime { get => _processingTime; internal set => _processingTime = value; }

        /// <summary>
        /// Gets elapsed processing time of normalization. 
        /// </summary>
        public TimeSpan NormalizationTime => _evaluationResult.Request.NormalizationProcessTime;

        /// <summary>
        /// Gets elapsed processing time of tokenization. 
        /// </summary>
        public TimeSpan TokenizationTime => _evaluationResult.Request.TokenizationProcessTime;

        /// <summary>
        /// Gets elapsed processing time of entity extraction. 
        /// </summary>
        public TimeSpan EntityExtractionTime => _evaluationResult.Request.CategorizationProcessTime; 
    }
}
