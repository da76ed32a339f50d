using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A word tag outside a filter or splitter: nothing else reads it, so in a pattern it is a condition that never
    /// holds and in a response it shows as markup. The fix puts its text in its place.
    /// </summary>
    public class WordTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            // Only the direct parent counts, so a word nested deeper inside a filter is still
            // reported.
            foreach (var wordElement in document.Descendants("word").Where(e => e.Parent.Name != "filter" && e.Parent.Name != "splitter"))
            {
                var localElement = wordElement;
                var detection = new Analysis(localElement);
                detection.Message = "word belongs in a filter or splitter: here its text is meant.";
                detection.Action = () =>
                {
                    var content = localElement.Nodes().ToList();
                    // Detaching first makes ReplaceWith move the nodes rather than copy them. The
                    // word tag's text and any tags in it take its place.
                    localElement.RemoveNodes();
                    localElement.ReplaceWith(content);
                };

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
