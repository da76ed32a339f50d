/*
 * Reports every previous after the first among the direct children of each model or category, with
 * a fix that removes it.
 */
using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A second previous (that) in a model: only the first is read. The fix removes the others.
    /// </summary>
    public class DuplicateThatTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            // Nested models are each checked against their own children only.
            foreach (var modelElement in document.Descendants().Where(e => e.Name == "model" || e.Name == "category"))
            {
                // Elements keeps document order, so Skip(1) leaves the first previous unreported.
                foreach (var previousElement in modelElement.Elements("previous").Skip(1))
                {
                    var localElement = previousElement;
                    var detection = new Analysis(localElement);
                    // No Severity is set here.
                    detection.Message = "A model reads only its first previous: this one is ignored.";
                    detection.Action = () => localElement.Remove();

                    analysis.Add(detection);
                }
            }

            return analysis;
        }
    }
}
