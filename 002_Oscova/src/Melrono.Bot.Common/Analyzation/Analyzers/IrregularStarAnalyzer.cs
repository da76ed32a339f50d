using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A star glued to a word in a pattern (me*, *me): the graph reads a wildcard only as a word of its own (*, *3,
    /// *~3), so the pattern never matches. The fix puts spaces around the star. Regex words (@...) are left alone.
    /// </summary>
    public class IrregularStarAnalyzer : ISimlAnalyzer
    {
        private static readonly Regex StarWord = new Regex(@"(?<!\S)[^\s@]\S*\*\S*|(?<!\S)\*(?!(~?\d+)?(\s|$))\S*");

        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            foreach (var patternElement in document.Descendants("pattern"))
            {
                var texts = patternElement.Nodes().OfType<XText>().Where(text => StarWord.IsMatch(text.Value)).ToList();
                if (texts.Count == 0)
                {
                    continue;
                }

                var detection = new Analysis(patternElement);
                detection.Severity = AnalysisSeverity.High;
                detection.Message = "A star glued to a word is no wildcard: the pattern waits for the star itself.";
                detection.Action = () => texts.ForEach(text => text.Value = StarWord.Replace(text.Value, Separate));

                analysis.Add(detection);
            }

            return analysis;
        }

        private static string Separate(Match word)
        {
            return string.Join(" ", word.Value.Replace("*", " * ").Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
