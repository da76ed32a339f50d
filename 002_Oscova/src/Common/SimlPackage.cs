/*
 * Reads and writes a SIML package, which is a compressed XML string whose root carries a profile
 * attribute. Parse decompresses the string, reads the profile and turns each Body child of the
 * root into its own XDocument, which the package then enumerates. ConvertToPackage goes the other
 * way: it merges documents through HelperUtility under a new package root and compresses the
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Melrono.Bot.Siml.Helper;

namespace Melrono.Bot.Common
{
    public class SimlPackage : IEnumerable<XDocument>
    {
        private readonly List<XDocument> _simlDocumentsList;

        public SimlPackage()
        {
            SimlProfile = SimlProfile.Unknown;
            _simlDocumentsList = new List<XDocument>();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<XDocument> GetEnumerator()
        {
            return _simlDocumentsList.GetEnumerator();
        }

        private static SimlProfile GetSimlProfile(XElement root)
        {
            // The profile attribute is matched to SimlProfile ignoring case; a missing or
            // unrecognised value gives Unknown rather than an error.
            var attr = root.Attribute(Tag.Attribute.StringTypes.Profile);
            if (attr != null)
            {
                SimlProfile result;
                if (Enum.TryParse(attr.Value, true, out result))
                    return result;
            }
            return SimlProfile.Unknown;
        }

        public SimlProfile SimlProfile { get; private set; }

        public static SimlPackage Parse(string packageString)
        {
            var result = new SimlPackage();
            var root = XDocument.Parse(HelperUtility.DecompressString(packageString)).Root;
            // With no root, the package stays empty with an Unknown profile.
            if (root == null)
                return result;
            result.SimlProfile = GetSimlProfile(root);
            // Other elements directly under the root are skipped.
            foreach (var element in root.Elements(Tag.Element.StringTypes.Body))
                result._simlDocumentsList.Add(new XDocument(element));
            return result;
        }

        public static SimlPackage Load(string packageFilePath)
        {
            // The file text must already be in the compressed form that Parse expects.
            return Parse(File.ReadAllText(packageFilePath));
        }

        public static string ConvertToPackage(IEnumerable<XDocument> simlDocuments, SimlProfile simlProfile)
        {
            var packageRoot = new XElement(Tag.Element.StringTypes.SimlPackage);
            packageRoot.Add(new XAttribute(Tag.Attribute.StringTypes.Profile, simlProfile.ToString()));
            var simlDoc = HelperUtility.GetSequencedDocument(simlDocuments);
            packageRoot.Add(simlDoc.Root);
            return HelperUtility.CompressString(new XDocument(packageRoot).ToString());
        }
    }
}
