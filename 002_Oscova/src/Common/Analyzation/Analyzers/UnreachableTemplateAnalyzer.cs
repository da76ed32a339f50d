/*
 * Reports each pattern or event whose text, scope and previous repeat an earlier model's in the
 * same document, with a fix that removes it and, once none are left, the model too. Paths are
 * collected in one set in document order, so the first model to claim a path is never reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A pattern (or event) whose path an earlier model already takes: the graph keeps the first response, so this
    /// model's response is never reached through it. The fix removes the pattern, and the model once it has none left.
    /// </summary>
    public class UnreachableTemplateAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();
            // The comparison ignores case, so "HELLO" and "hello" claim the same path.
            var paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var modelElement in document.Descendants().Where(e => e.Name == "model" || e.Name == "category"))
            {
                // A model without a response is skipped and claims no paths.
                if (modelElement.Element("response") == null)
                {
                    continue;
                }

                var concept = modelElement.Parent;
                var isPrivate = string.Equals(concept?.Attribute("type")?.Value, "private", StringComparison.OrdinalIgnoreCase);
                // The scope joins the concept's user attribute, the concept name when it is
                // private, and the previous text: a concept with user "a" that is not private and
                // a previous of "hi there" give "a||hi there", each null part becoming empty.
                var scope = string.Join("|", concept?.Attribute("user")?.Value, isPrivate ? "private " + concept.Attribute("name")?.Value : null, Words(modelElement.Element("previous")));

                // A pattern and an event with the same text differ by element name in the key.
                foreach (var patternElement in modelElement.Elements().Where(e => e.Name == "pattern" || e.Name == "event").ToList())
                {
                    // The key reads like "a||hi there|pattern|hello you"; HashSet.Add returns
                    // false when an earlier model already holds it.
                    if (paths.Add(string.Join("|", scope, patternElement.Name, Words(patternElement))))
                    {
                        continue;
                    }

                    var localModel = modelElement;
                    var localElement = patternElement;
                    var detection = new Analysis(localElement);
                    detection.Message = "An earlier model has the same pattern: this model's response is never given for it.";
                    detection.Action = () =>
                    {
                        localElement.Remove();
                        // The model goes only after its last pattern and event have gone.
                        if (!localModel.Elements("pattern").Any() && !localModel.Elements("event").Any())
                        {
                            localModel.Remove();
                        }
                    };

                    analysis.Add(detection);
                }
            }

            return analysis;
        }

        private static string Words(XElement element)
        {
            // Nested tags count as text in their XML form, and whitespace runs collapse, so
            // spacing and line breaks do not tell two patterns apart.
            return element == null ? null : Regex.Replace(string.Concat(element.Nodes()), @"\s+", " ").Trim();
        }
    }
}
