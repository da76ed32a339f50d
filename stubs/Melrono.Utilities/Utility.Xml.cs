// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Utility.Xml: small XML helpers.
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Melrono.Utilities
{
    public static partial class Utility
    {
        public static class Xml
        {
            private const string ContainerName = "Container";

            /// <summary>
            /// Parses the content inside a container element. Content that is not well-formed XML
            /// becomes the container's single text node.
            /// </summary>
            public static XElement CreateElement(string content)
            {
                try
                {
                    return XElement.Parse("<" + ContainerName + ">" + content + "</" + ContainerName + ">", LoadOptions.PreserveWhitespace);
                }
                catch (XmlException)
                {
                    return new XElement(ContainerName, content);
                }
            }

            /// <summary>
            /// The root if its local name is <paramref name="elementName"/>, otherwise the root's first child element
            /// of that name, otherwise null. Names are compared ignoring case.
            /// </summary>
            public static XElement GetRootOrChild(XDocument document, string elementName)
            {
                XElement root = document?.Root;
                if (root == null)
                {
                    return null;
                }

                if (string.Equals(root.Name.LocalName, elementName, StringComparison.OrdinalIgnoreCase))
                {
                    return root;
                }

                return root.Elements().FirstOrDefault(e => string.Equals(e.Name.LocalName, elementName, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>
            /// The XML of the element's child nodes, without the element's own tags.
            /// </summary>
            public static string GetInnerXml(XElement element)
            {
                return string.Concat(element.Nodes().Select(n => n.ToString(SaveOptions.DisableFormatting)));
            }

            /// <summary>
            /// The element's line number, or 0 when it has no line information.
            /// </summary>
            public static int GetLineNumber(XElement element)
            {
                IXmlLineInfo info = element;
                return info != null && info.HasLineInfo() ? info.LineNumber : 0;
            }
        }
    }
}
