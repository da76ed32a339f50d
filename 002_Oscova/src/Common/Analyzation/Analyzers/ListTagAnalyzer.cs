using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A list item (li) in a random: random picks among its item children only. The fix renames li to item.
    /// </summary>
    public class ListTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            // Only an li directly under random is reported. One nested deeper, or under another
            // tag, is left alone.
            foreach (var listElement in document.Descendants("li").Where(e => e.Parent.Name == "random"))
            {
                var localElement = listElement;
                var detection = new Analysis(localElement);
                detection.Severity = AnalysisSeverity.High;
                detection.Message = "random never picks an li: its choices are item tags.";
                // Renaming keeps the li's content and attributes.
                detection.Action = () => localElement.Name = "item";

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
