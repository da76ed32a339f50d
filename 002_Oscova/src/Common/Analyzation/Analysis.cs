using System;
using System.Xml.Linq;
using static Melrono.Utilities.Utility;

namespace Melrono.Bot.Common.Analyzation
{
    /// <summary>
    /// One finding from an analyzer. Action, when set, applies the suggested change to Element.
    /// FilePath is filled in by SimlAnalyzer after Analyze returns.
    /// </summary>
    public class Analysis
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Analysis"/> class.
        /// </summary>
        /// <param name="element">The element that was sent for analysis.</param>
        public Analysis(XElement element)
        {
            Element = element;
            // Message starts empty rather than null; SimlAnalyzer only shows non-empty messages as
            // its status.
            Message = string.Empty;
            // Line is captured once here and stays fixed even if Element is later moved or edited.
            Line = Xml.GetLineNumber(element);
            Severity = AnalysisSeverity.Normal;
        }

        /// <summary>
        /// Gets the severity of the analysis result.
        /// </summary>
        public AnalysisSeverity Severity { get; set; }

        /// <summary>
        /// Gets the XML element that was evaluated.
        /// </summary>
        public XElement Element { get; }

        /// <summary>
        /// Gets the line number of the result.
        /// </summary>
        public int Line { get; }

        /// <summary>
        /// Gets the message as produced by the analyzers.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets the file path of the SIML file that the <see cref="Element"/> was present in.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the action associated with this analysis.
        /// </summary>
        public Action Action { get; set; }
    }
}
