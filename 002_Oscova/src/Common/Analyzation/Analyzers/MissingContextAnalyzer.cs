using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A model outside any concept: only a concept loads its models, so this one is skipped. The fix puts it in a
    /// concept of its own.
    /// </summary>
    public class MissingContextAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            // Only direct children of the root are checked, so a model already nested in a concept
            // or another element is not reported.
            foreach (var modelElement in document.Root.Elements().Where(e => e.Name == "model" || e.Name == "category"))
            {
                var localElement = modelElement;
                var detection = new Analysis(localElement);
                detection.Severity = AnalysisSeverity.High;
                detection.Message = "A model outside a concept is never loaded.";
                detection.Action = () =>
                {
                    var concept = new XElement("concept");
                    // The concept is inserted first so it takes the model's place. The model is
                    // removed before being added, because adding an element that still has a
                    // parent adds a copy and leaves the original where it was.
                    localElement.AddBeforeSelf(concept);
                    localElement.Remove();
                    concept.Add(localElement);
                };

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
