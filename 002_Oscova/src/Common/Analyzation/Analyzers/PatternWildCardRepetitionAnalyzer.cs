using System.Collections.Generic;
using System.Text.RegularExpressions;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// Two wildcards in a row in a pattern (* *): the first takes a single word and the split between them is
    /// arbitrary. The fix keeps the first wildcard; one that may take no word (#, $) followed by one that takes a word
    /// becomes the wildcard of its priority that takes a word (_, *).
    /// </summary>
    public class PatternWildCardRepetitionAnalyzer : ISimlAnalyzer
    {
        /// <summary>
        /// Two or more whole-word wildcards separated by whitespace. Group 1 is the first of them.
        /// </summary>
        private static readonly Regex Repetition = new Regex(@"(?<!\S)([*_#$])(\s+[*_#$])+(?!\S)");

        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            // Without * or _ in the run, the first wildcard stays as it is. Otherwise # becomes _
            // and $ becomes *. So "# *" gives "_", "* $" gives "*", and "$ #" gives "$".
            return PatternTextAnalysis.Analyze(analysisFile, Repetition, AnalysisSeverity.Low,
                "Wildcards in a row: one wildcard takes the same words.",
                text => Repetition.Replace(text, m => m.Value.IndexOfAny(new[] { '*', '_' }) < 0 ? m.Groups[1].Value
                    : m.Groups[1].Value.Replace('#', '_').Replace('$', '*')));
        }
    }
}
