using System.Collections.Generic;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A tag written with a prefix (x:user): tags are found by their full name, so no parser or adapter takes it and
    /// it shows as markup. The fix drops the prefix.
    /// </summary>
    public class ColonTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            foreach (var element in document.Descendants())
            {
                // Elements without a prefix give null or empty and are skipped.
                var prefix = element.GetPrefixOfNamespace(element.Name.Namespace);
                if (string.IsNullOrEmpty(prefix))
                {
                    continue;
                }

                var localElement = element;
                var detection = new Analysis(localElement);
                detection.Severity = AnalysisSeverity.High;
                detection.Message = $"SIML tags have no prefix: {prefix}:{localElement.Name.LocalName} is not read.";
                // Setting the name to its local part drops the namespace, so the element carries
                // its plain tag.
                detection.Action = () => localElement.Name = localElement.Name.LocalName;

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
