/*
 * Reports each random whose only child element is an item, with a fix that puts that item's
 * content in place of the random.
 */
using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A random with a single item: there is nothing to pick from. The fix puts the item's content in its place.
    /// </summary>
    public class ReduntantRandomTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            foreach (var randomElement in document.Descendants("random"))
            {
                // Only child elements are counted, so text beside the item does not stop a report.
                var items = randomElement.Elements().ToList();
                // A single child with any other name, such as li, is skipped.
                if (items.Count != 1 || items[0].Name != "item")
                {
                    continue;
                }

                var localElement = randomElement;
                var detection = new Analysis(localElement);
                detection.Severity = AnalysisSeverity.Optimization;
                detection.Message = "random with a single item always gives that item.";
                detection.Action = () =>
                {
                    // The nodes are listed first so they can still be handed over once they are
                    // detached.
                    var content = items[0].Nodes().ToList();
                    // Detaching them first makes ReplaceWith move the nodes rather than copy them,
                    // as LINQ to XML copies a node that still has a parent.
                    items[0].RemoveNodes();
                    localElement.ReplaceWith(content);
                };

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
