using System.Collections.Generic;
using System.Text.RegularExpressions;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A dot that ends a word in a pattern: inputs are split into sentences at dots, so the pattern waits for a word
    /// that never comes. The fix removes the dot.
    /// </summary>
    public class DotTagAnalyzer : ISimlAnalyzer
    {
        /// <summary>
        /// Matches one or more dots followed by whitespace or the end of the text. "hello. you"
        /// becomes "hello you", while "3.5" and ".net" are left alone.
        /// </summary>
        private static readonly Regex SentenceDot = new Regex(@"\.+(?=\s|$)");

        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            return PatternTextAnalysis.Analyze(analysisFile, SentenceDot, AnalysisSeverity.Normal,
                "A dot ends a sentence and is never part of the words a pattern matches.",
                text => SentenceDot.Replace(text, string.Empty));
        }
    }
}
