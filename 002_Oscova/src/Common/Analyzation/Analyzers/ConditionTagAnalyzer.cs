using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A condition (if, elseif, select) without a user, bot or var attribute: there is no variable to test, so it never
    /// holds. When the variable is given AIML-style by name, the fix makes it a user variable.
    /// </summary>
    public class ConditionTagAnalyzer : ISimlAnalyzer
    {
        private static readonly XName[] Conditions = { "if", "elseif", "select" };
        /// <summary>
        /// js counts as a variable attribute too, so a condition using it is not reported.
        /// </summary>
        private static readonly XName[] Variables = { "user", "bot", "var", "js" };

        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            // A condition with any one of these attributes passes. Only those with none are
            // reported.
            foreach (var element in document.Descendants().Where(e => Conditions.Contains(e.Name) && !Variables.Any(name => e.Attribute(name) != null)))
            {
                var localElement = element;
                var detection = new Analysis(localElement);
                detection.Severity = AnalysisSeverity.High;
                detection.Message = $"{localElement.Name} needs a user, bot or var attribute naming the variable it tests.";
                // Only an AIML-style name attribute gets a fix. Other conditions are reported
                // without one.
                if (localElement.Attribute("name") != null)
                {
                    // Rebuilds the attribute list so user stands where name stood, with the other
                    // attributes kept in their order.
                    detection.Action = () => localElement.ReplaceAttributes(localElement.Attributes().Select(a => a.Name == "name" ? new XAttribute("user", a.Value) : a));
                }

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
