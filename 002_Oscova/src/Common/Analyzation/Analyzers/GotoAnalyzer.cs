/*
 * Finds every goto element in a document and records an Analysis for each, whose Action renames
 * the element to respond-oob and carries any topic attribute over. It then flags each respond-oob
 * element that deep-equals one fixed sample element, with an Action that removes it. The Actions
 * are only stored, never run here, so the document is unchanged until a caller invokes them.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    public class GotoAnalyzer : ISimlAnalyzer
    {
        /// <summary>
        /// Parsed once per analyzer and compared with XNode.DeepEquals, so the name, the attribute
        /// and its value, and the empty content must all match exactly.
        /// </summary>
        private readonly XElement _gotoElementSample;

        public GotoAnalyzer()
        {
            _gotoElementSample = XElement.Parse(@"<respond-oob topic=""onInput_YPP2029"" />");
        }

        private XElement gotoElementSample
        {
            get
            {
                return _gotoElementSample;
            }
        }

        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            var document = analysisFile.Document;
            var analysis = new List<Analysis>();

            var gotoElements = document.Descendants("goto");

            foreach (var gotoElement in gotoElements)
            {
                // Each lambda below captures this per-iteration variable, so every stored Action
                // acts on its own element and not on the last one in the loop.
                var localElement = gotoElement;

                // convert goto to respond-oob with goto
                var gotoAttribute = localElement.Attribute("topic");

                var detection = new Analysis(localElement);
                detection.Message = "respond-oob with goto should have been used.";
                detection.Action = (gotoAttribute == null) ? () => localElement.Name = "respond-oob" :
                    (() =>
                        {
                            var value = gotoAttribute.Value;
                            // Removing and re-adding the attribute keeps its value and moves topic
                            // to the end of the attribute list before the rename.
                            gotoAttribute.Remove();
                            localElement.Add(new XAttribute("topic", value));
                            localElement.Name = "respond-oob";
                        });

                analysis.Add(detection);
            }

            gotoElements = document.Descendants("respond-oob");

            foreach (var gotoElement in gotoElements)
            {
                var localElement = gotoElement;
                if (!XNode.DeepEquals(localElement, gotoElementSample))
                {
                    continue;
                }

                var detection = new Analysis(localElement);
                detection.Message = "Empty respond-oob with goto should be removed.";
                detection.Action = () => localElement.Remove();

                analysis.Add(detection);
            }

            return analysis;
        }
    }
}
