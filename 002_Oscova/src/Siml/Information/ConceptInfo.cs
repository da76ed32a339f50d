/*
 * Lightweight wrappers around elements of a SIML XML document, each given a fresh GUID string as
 * its ID when it is built. ConceptInfo turns its model children into ModelInfo objects that point
 * back to it, and keeps a link to the owning SimlInfo.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Melrono.Bot.Siml.Information
{
    public class ConceptInfo : InfoBase
    {
        private readonly SimlInfo _mParent;
        private readonly List<ModelInfo> _mModels;

        public ConceptInfo(SimlInfo parent, XElement element) : base(element)
        {
            _mParent = parent;
            _mModels = new List<ModelInfo>();
            // Takes only direct children named "model", in document order; deeper model elements
            // are not collected.
            foreach (XElement node in element.Elements("model"))
            {
                Models.Add(new ModelInfo(this, node));
            }
        }

        public SimlInfo Parent => _mParent;

        public List<ModelInfo> Models => _mModels;
    }

    public class InfoBase
    {
        private readonly XElement _mElement;
        private readonly string _mId;
        public InfoBase(XElement xmlElement)
        {
            _mElement = xmlElement;
            // A new GUID for each instance, so two wrappers of the same element still get
            // different IDs.
            _mId = System.Guid.NewGuid().ToString();
        }

        public XElement Element => _mElement;
        public string ID => _mId;
    }

    public class ModelInfo : InfoBase
    {
        private readonly ConceptInfo _mParent;

        public ModelInfo(ConceptInfo parent, XElement element) : base(element)
        {
            _mParent = parent;
        }

        public ConceptInfo ParentConcept => _mParent;
    }

    public class PatternInfo : InfoBase
    {
        public PatternInfo(XElement element) : base(element)
        {
        }
    }

    public class ResponseInfo : InfoBase
    {
        public ResponseInfo(XElement element) : base(element)
        {
        }
    }
}
