/*
 * Shared by the analyzers whose fault shows as a regex match: for each pattern it collects the
 * direct text children the regex matches and reports one detection whose fix runs the given
 * rewrite over those nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// Finds the patterns whose text a regex finds a fault in, each with a fix that rewrites that text.
    /// </summary>
    internal static class PatternTextAnalysis
    {
        internal static List<Analysis> Analyze(AnalysisFile analysisFile, Regex fault, AnalysisSeverity severity, string message, Func<string, string> fix)
        {
            var analysis = new List<Analysis>();

            foreach (var patternElement in analysisFile.Document.Descendants("pattern"))
            {
                // Only text directly under the pattern is tested; text inside nested tags is not.
                var texts = patternElement.Nodes().OfType<XText>().Where(text => fault.IsMatch(text.Value)).ToList();
                // A pattern with no matching text gets no detection, and one with several matching
                // nodes gets just one.
                if (texts.Count == 0)
                {
                    continue;
                }

                var detection = new Analysis(patternElement);
                detection.Severity = severity;
                detection.Message = message;
                // The fix captures the node list found here and rewrites each of those nodes when
                // it runs.
                detection.Action = () => texts.ForEach(text => text.Value = fix(text.Value));

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
