using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// Two wildcards in a row in a pattern (* *): the first takes a single word and the split between them is
    /// arbitrary. The fix keeps the first wildcard.
    /// </summary>
    public class PatternWildCardRepetitionAnalyzer : ISimlAnalyzer
    {
        private static readonly Regex Repetition = new Regex(@"(?<!\S)([*_#$])(\s+[*_#$])+(?!\S)");

        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            foreach (var patternElement in document.Descendants("pattern"))
            {
                var texts = patternElement.Nodes().OfType<XText>().Where(text => Repetition.IsMatch(text.Value)).ToList();
                if (texts.Count == 0)
                {
                    continue;
                }

                var detection = new Analysis(patternElement);
                detection.Severity = AnalysisSeverity.Low;
                detection.Message = "Wildcards in a row: one wildcard takes the same words.";
                detection.Action = () => texts.ForEach(text => text.Value = Repetition.Replace(text.Value, "$1"));

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
