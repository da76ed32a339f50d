using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A dot that ends a word in a pattern: inputs are split into sentences at dots, so the pattern waits for a word
    /// that never comes. The fix removes the dot.
    /// </summary>
    public class DotTagAnalyzer : ISimlAnalyzer
    {
        private static readonly Regex SentenceDot = new Regex(@"\.+(?=\s|$)");

        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            foreach (var patternElement in document.Descendants("pattern"))
            {
                var texts = patternElement.Nodes().OfType<XText>().Where(text => SentenceDot.IsMatch(text.Value)).ToList();
                if (texts.Count == 0)
                {
                    continue;
                }

                var detection = new Analysis(patternElement);
                detection.Message = "A dot ends a sentence and is never part of the words a pattern matches.";
                detection.Action = () => texts.ForEach(text => text.Value = SentenceDot.Replace(text.Value, string.Empty));

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
