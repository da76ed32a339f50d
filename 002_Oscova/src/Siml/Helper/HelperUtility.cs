using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Melrono.Bot.Common;
using Melrono.Utilities;

namespace Melrono.Bot.Siml.Helper
{
    /// <summary>
    /// Main helper utility for siml bot.
    /// </summary>
    public class HelperUtility
    {
        /// <summary>
        /// Merges concepts of the source document into a copy of the target document.
        /// </summary>
        /// <param name="source">The source document.</param>
        /// <param name="target">The target document.</param>
        /// <returns></returns>
        public static XDocument MergeConcepts(XDocument source, XDocument target)
        {
            // Work on a copy so the caller's target is left as it was. A target without a siml
            // root is replaced by an empty siml root, so its content is dropped.
            var merged = new XDocument(target);
            var root = merged.Root;
            if (root == null || root.Name.LocalName != Constants.Siml)
            {
                merged = new XDocument(new XElement(Constants.Siml));
                root = merged.Root;
            }

            var sourceRoot = source.Root;

            // A source without a root adds nothing, and the copy comes back unchanged.
            if (root == null || sourceRoot == null) return merged;

            foreach (var concept in sourceRoot.Elements(Tag.Concept))
            {
                var exists = false;
                foreach (var rootConcept in root.Elements(Tag.Concept))
                {
                    var sourceName = concept.Attribute(Attribute.Name);
                    var targetName = rootConcept.Attribute(Attribute.Name);
                    // Names match case-insensitively. A concept without a name never matches, so
                    // it is always appended as a new concept.
                    if (targetName == null || sourceName == null ||
                        !targetName.Value.Equals(sourceName.Value, StringComparison.OrdinalIgnoreCase)) continue;

                    exists = true;

                    // The source's attributes replace the existing ones wholesale. Existing models
                    // stay, and the source's model elements are appended after them; other
                    // children of the source concept are not carried over.
                    rootConcept.RemoveAttributes();

                    foreach (var att in concept.Attributes())
                    {
                        // LINQ to XML copies a node or attribute that already has a parent, so the
                        // source document is not altered by these adds.
                        rootConcept.Add(att);
                    }
                    foreach (var elem in concept.Elements(Tag.Model))
                    {
                        rootConcept.Add(elem);
                    }
                    // Only the first target concept with that name is updated; later duplicates
                    // are left untouched.
                    break;
                }

                if (!exists)
                {
                    root.Add(concept);
                }
            }
            return merged;
        }

        /// <summary>
        /// Gets the sequenced document from a list of SIML documents.
        /// </summary>
        /// <param name="simlDocuments">The SIML documents.</param>
        /// <returns></returns>
        public static XDocument GetSequencedDocument(IEnumerable<XDocument> simlDocuments)
        {
            var list = new List<XElement>();
            foreach (var doc in simlDocuments)
            {
                list.Add(doc.Root);
            }
            // Each document must have a root, since every root's children are read.
            return new XDocument(GetSequencedElement(list));
        }

        /// <summary>
        /// Gets the sequenced element from a list of SIML root elements.
        /// </summary>
        /// <param name="simlElements">The SIML elements.</param>
        /// <returns></returns>
        public static XElement GetSequencedElement(IEnumerable<XElement> simlElements)
        {
            var root = new XElement(Constants.Siml);
            var elements = new List<XElement>();
            var concepts = new List<XElement>();

            // All non-concept children come first, in document order, then all concepts. Concepts
            // therefore always follow the other elements in the result. The test compares local
            // names only, so a concept in any namespace counts as a concept.
            foreach (var e in simlElements.SelectMany(simlElement => simlElement.Elements()))
            {
                if (e.Name.LocalName != Tag.Concept.LocalName)
                {
                    elements.Add(e);
                }
                else
                {
                    concepts.Add(e);
                }
            }
            root.Add(elements);
            root.Add(concepts);

            return root;
        }

        /// <summary>
        /// Process a task, given a timeout.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        internal bool Process(TimeSpan timeout, Action action)
        {
            try
            {
                // Wait gives up after the timeout but does not stop the action, which keeps
                // running in the background while false is returned.
                var task = Task.Factory.StartNew(action);
                task.Wait(timeout);
                return task.IsCompleted;
            }
            catch (AggregateException e)
            {
                SimlBot.Logger.Error(e);
            }
            return false;
        }

        /// <summary>
        /// Gets regular expression from an evaluation.
        /// </summary>
        /// <param name="evalValue">The evaluation value.</param>
        /// <param name="regex">The regex.</param>
        /// <returns></returns>
        internal static bool GetRegex(XElement evalValue, out Regex regex)
        {
            // The element's own text takes precedence over the expression attribute. Only an
            // element with no content at all falls through to the attribute.
            if (!evalValue.IsEmpty)
            {
                var value = evalValue.Value;
                var options = GetOptions(evalValue);
                regex = RegexProvider.GetCompiledRegex(value, options);
                return true;
            }
            var expr = evalValue.Attribute(Attribute.Expression);
            if (expr != null)
            {
                var options = GetOptions(evalValue);
                regex = RegexProvider.GetCompiledRegex(expr.Value, options);
                return true;
            }
            regex = null;
            return false;
        }

        /// <summary>
        /// Gets value options given an XML element.
        /// </summary>
        /// <param name="evalValue">The evaluation value.</param>
        /// <returns></returns>
        internal static RegexOptions GetOptions(XElement evalValue)
        {
            // Without an options attribute the match ignores case. With one, only the listed
            // options apply, so it is case-sensitive unless IgnoreCase is listed. Example:
            // "ignorecase multiline" gives IgnoreCase | Multiline. Words that are not option names
            // are skipped.
            RegexOptions options = 0;
            var optAtt = evalValue.Attribute(Attribute.Options);
            if (optAtt != null)
            {
                var regexOptions = optAtt.Value;
                var words = Utility.Text.GetWords(regexOptions);
                for (var i = 0; i < words.Length; i++)
                {
                    if (Enum.TryParse(words[i], true, out RegexOptions o))
                    {
                        options |= o;
                    }
                }
            }
            else
            {
                options |= RegexOptions.IgnoreCase;
            }
            return options;
        }

        /// <summary>
        /// Compresses the string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static string CompressString(string text)
        {
            return Utility.Text.Compressor.Compress(text);
        }

        /// <summary>
        /// Decompresses the string.
        /// </summary>
        /// <param name="compressedText">The compressed text.</param>
        /// <returns></returns>
        public static string DecompressString(string compressedText)
        {
            return Utility.Text.Compressor.Decompress(compressedText);
        }

        /// <summary>
        /// Gets a random element by tag name.
        /// </summary>
        /// <param name="mainElement">The main element.</param>
        /// <param name="tagName">Name of the tag.</param>
        /// <returns></returns>
        public static XElement RandomElement(XElement mainElement, string tagName)
        {
            try
            {
                // The string tag name becomes an XName with no namespace, so namespaced elements
                // never match.
                var elements = mainElement.Elements().Where(s => s.Name == tagName).ToList();

                if (elements.Count > 0)
                {
                    // Next(n) returns 0 to n-1, which is a valid index here. Any failure is logged
                    // and null is returned, the same as when nothing matches.
                    var random = Utility.Random.Next(elements.Count);
                    return elements.ElementAt(random);
                }
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Determines whether the specified element contains a certain element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="tagName">Name of the tag.</param>
        /// <param name="findAll">if set to <c>true</c> [find all].</param>
        /// <returns></returns>
        public static bool Exists(XElement element, string tagName, bool findAll = false)
        {
            if (findAll)
            {
                // findAll searches every descendant. Otherwise only direct children count.
                foreach (var e in element.Descendants())
                {
                    if (e.Name == tagName)
                    {
                        return true;
                    }
                }
            }
            return element.Element(tagName) != null;
        }

        internal static void ThrowNestedException(XElement element, XElement nestedElement)
        {
            // The concept's name is shown if present, else it is left blank.
            throw new InvalidOperationException($"A {nestedElement.Name} element in {element.Name} '{element.Attribute("name")?.Value}' contains another {nestedElement.Name} element; models cannot be nested.");
        }

        /// <summary>
        /// Replaces an element content's with value
        /// </summary>
        /// <param name="mainElement">The main element.</param>
        /// <param name="replacement">The replacement.</param>
        /// <returns></returns>
        public static XElement ReplaceWithValue(XElement mainElement, XElement replacement)
        {
            // Every textual occurrence of the replacement inside the main element is swapped for
            // its escaped text, and a new element is returned. Example: <a>x <b>hi</b></a> with
            // <b>hi</b> becomes <a>x hi</a>.
            return XElement.Parse(mainElement.ToString(SaveOptions.DisableFormatting).Replace(replacement.ToString(SaveOptions.DisableFormatting), new XText(replacement.Value).ToString()));
        }
    }
}
