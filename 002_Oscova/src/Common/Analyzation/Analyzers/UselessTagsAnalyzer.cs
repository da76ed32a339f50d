using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A think or random with no tag inside: think hides plain text and runs nothing, random has nothing to pick.
    /// The fix removes it.
    /// </summary>
    public class UselessTagsAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            // HasElements is false when only text or nothing is inside. A think or random holding
            // any tag is kept.
            foreach (var element in document.Descendants().Where(e => (e.Name == "think" || e.Name == "random") && !e.HasElements))
            {
                var localElement = element;
                var detection = new Analysis(localElement);
                detection.Severity = AnalysisSeverity.Optimization;
                detection.Message = $"{localElement.Name} holds no tag and does nothing.";
                // Removes the element together with any text it holds.
                detection.Action = () => localElement.Remove();

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
