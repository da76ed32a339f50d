using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;
using Melrono.Utilities;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A priority mark on a wildcard (^*, a lone ^), which never matches since ^ marks a word; or a pattern made only
    /// of the wildcards tried before words (_, #), which takes every input ahead of all other patterns. The fix drops
    /// the ^ and turns such a pattern into its plain wildcards (*, $).
    /// </summary>
    public class PriorityWildCardAnalyzer : ISimlAnalyzer
    {
        /// <summary>
        /// The wildcards after which a leading ^ is dropped.
        /// </summary>
        private static readonly string[] Wildcards = { "*", "_", "#", "$", "%" };

        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            foreach (var patternElement in document.Descendants("pattern"))
            {
                // Only a pattern made of a single text node is checked, and only when Fix changes
                // more than the word spacing that GetWords already evens out.
                if (!(patternElement.FirstNode is XText text) || text.NextNode != null || Fix(text.Value) == string.Join(" ", Utility.Text.GetWords(text.Value)))
                {
                    continue;
                }

                var detection = new Analysis(patternElement);
                detection.Severity = AnalysisSeverity.High;
                detection.Message = "^ marks a word, not a wildcard; and a pattern of _ or # alone answers every input first.";
                // Fix runs again on the text as it is when the action runs.
                detection.Action = () => text.Value = Fix(text.Value);

                analysis.Add(detection);
            }

            return analysis;
        }

        private static string Fix(string pattern)
        {
            // A lone ^ becomes an empty word and is dropped. ^hello keeps its ^.
            var words = Utility.Text.GetWords(pattern)
                .Select(word => word.StartsWith("^") && (word.Length == 1 || Wildcards.Contains(word.Substring(1))) ? word.Substring(1) : word)
                .Where(word => word.Length > 0).ToList();
            // Only a pattern of nothing but _ and # is rewritten, word by word: "_ #" gives "* $",
            // while "_ hello" stays. An empty pattern stays empty.
            if (words.Count > 0 && words.All(word => word == "_" || word == "#"))
            {
                words = words.Select(word => word == "_" ? "*" : "$").ToList();
            }

            return string.Join(" ", words);
        }
    }
}
