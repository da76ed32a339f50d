/*
 * Bundles a loaded XML document with its file path and the SimlAnalyzer that registered it, so
 * every analyzer gets all three through one read-only object.
 */
using System.Xml.Linq;

namespace Melrono.Bot.Common.Analyzation
{
    public class AnalysisFile
    {
        private readonly XDocument _document;
        private readonly string _filePath;
        private readonly SimlAnalyzer _analyzer;

        /// <summary>
        /// Arguments are stored as given, with no null checks.
        /// </summary>
        public AnalysisFile(SimlAnalyzer analyzer, string filePath, XDocument document)
        {
            _analyzer = analyzer;
            _document = document;
            _filePath = filePath;
        }

        public XDocument Document
        {
            get { return _document; }
        }

        public string FilePath
        {
            get { return _filePath; }
        }

        public SimlAnalyzer Analyzer
        {
            get { return _analyzer; }
        }
    }
}
