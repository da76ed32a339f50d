using System.Collections.Generic;
using System.Xml.Linq;
using Melrono.Bot.Common.Analyzation;

namespace Melrono.Bot.Common
{
    /// <summary>
    /// An object that represents the result of an analysis of a specific Dialog
    /// </summary>
    public class AnalysisResult
    {
        private readonly List<Analysis> _analysisList;
        private readonly XDocument _document;
        private readonly string _filePath;

        /// <summary>
        /// Initializes a new AnalysisResult with the provided analysis list and document
        /// </summary>
        /// <param name="analysisList">The analysis list</param>
        /// <param name="document">The analyzed document</param>
        /// <param name="filePath">The file path</param>
        public AnalysisResult(List<Analysis> analysisList, XDocument document, string filePath)
        {
            // The caller's list is stored by reference, so later changes to it show up in
            // AnalysisList.
            _analysisList = analysisList;
            _document = document;
            _filePath = filePath;
        }

        public List<Analysis> AnalysisList => _analysisList;

        public XDocument Document => _document;

        public string FilePath => _filePath;

        /// <summary>
        /// Runs each analysis's Action in list order and skips analyses whose Action is null. An
        /// exception from one action stops the remaining ones.
        /// </summary>
        public void Optimize()
        {
            foreach (var analysis in AnalysisList)
            {
                analysis.Action?.Invoke();
            }
        }
    }
}
