/*
 * Reports each text node under a pattern, previous or response where a run of spaces sits between
 * words, with a fix that leaves a single space.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// Two or more spaces between words of a pattern, previous or response (line breaks and indents are left alone).
    /// The fix leaves one.
    /// </summary>
    public class DoubleSpaceAnalyzer : ISimlAnalyzer
    {
        /// <summary>
        /// Both lookarounds need a non-space character, so "hi   there" matches but leading or
        /// trailing spaces and runs next to a line break do not.
        /// </summary>
        private static readonly Regex Spaces = new Regex(@"(?<=\S) {2,}(?=\S)");

        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            // The matching nodes are collected into a list before any of them is checked.
            foreach (var text in document.DescendantNodes().OfType<XText>().Where(t => Spaces.IsMatch(t.Value)).ToList())
            {
                // Ancestors checks every level, so text inside a tag nested in a response counts
                // too.
                if (!text.Ancestors().Any(e => e.Name == "pattern" || e.Name == "previous" || e.Name == "response"))
                {
                    continue;
                }

                var localText = text;
                // Detections are anchored on the text's parent element.
                var detection = new Analysis(localText.Parent);
                detection.Severity = AnalysisSeverity.Optimization;
                detection.Message = "Double space between words.";
                detection.Action = () => localText.Value = Spaces.Replace(localText.Value, " ");

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
