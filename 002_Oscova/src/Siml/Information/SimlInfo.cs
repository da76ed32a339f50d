/*
 * Wraps a SIML document and builds one ConceptInfo for each direct concept child of the root, each
 * linked back to this SimlInfo.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Melrono.Bot.Siml.Helper;

namespace Melrono.Bot.Siml.Information
{
    public class SimlInfo
    {
        private readonly XDocument _mDocument;
        private readonly string _mFileName;
        private readonly List<ConceptInfo> _mConcepts;

        public SimlInfo(XDocument simlDocument, string fileName = "")
        {
            // Copies the passed document, so the elements held by the ConceptInfo tree belong to
            // this copy and not to the caller's document.
            _mDocument = new XDocument(simlDocument);
            var rootElement = Document.Root;
            // An empty fileName leaves FileName null rather than empty.
            if (fileName != string.Empty)
            {
                _mFileName = fileName;
            }
            _mConcepts = new List<ConceptInfo>();
            if (rootElement != null)
                foreach (var node in rootElement.Elements("concept"))
                {
                    var concept = new ConceptInfo(this, node);
                    Concepts.Add(concept);
                }
        }

        public XDocument Document => _mDocument;

        public string FileName => _mFileName;

        public List<ConceptInfo> Concepts => _mConcepts;
    }
}
