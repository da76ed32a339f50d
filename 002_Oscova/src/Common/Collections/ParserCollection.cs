using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Collections
{
    /// <summary>
    /// Holds parsers keyed by their TagName, so there is at most one parser per tag.
    /// </summary>
    public class ParserCollection : ICollection<ISimlParser>
    {
        private readonly Dictionary<XName, ISimlParser> _dictionary;

        internal ParserCollection()
        {
            // XName keys compare exactly, including namespace and case.
            _dictionary = new Dictionary<XName, ISimlParser>();
        }

        #region ICollection implementation

        public IEnumerator<ISimlParser> GetEnumerator()
        {
            return _dictionary.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(ISimlParser item)
        {
            // Adding a parser whose TagName is already registered throws an ArgumentException.
            _dictionary.Add(item.TagName, item);
        }

        /// <summary>
        /// Add all handlers to this list.
        /// </summary>
        /// <param name="handlers">The range of handlers to add.</param>
        public void AddRange(params ISimlParser[] handlers)
        {
            // A duplicate tag throws partway through, and the handlers added before it stay in the
            // collection.
            foreach (var baseTag in handlers)
                _dictionary.Add(baseTag.TagName, baseTag);
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        /// <summary>
        /// Gets the handler with specified <paramref name="name" /> (tag).
        /// </summary>
        /// <value>
        /// The <see cref="ISimlParser"/>.
        /// </value>
        /// <param name="name">The name of the tag for which the handler is needed from this list.</param>
        /// <returns>The individual tag with the name given in <paramref name="name" /> parameter.</returns>
        public ISimlParser this[XName name] => _dictionary[name];

        public bool Contains(ISimlParser item)
        {
            // Matches by tag name only, so a different parser with the same tag counts as
            // contained.
            return _dictionary.ContainsKey(item.TagName);
        }

        public bool Contains(XName tagName)
        {
            return _dictionary.ContainsKey(tagName);
        }

        public void CopyTo(ISimlParser[] array, int arrayIndex)
        {
            _dictionary.Values.CopyTo(array, arrayIndex);
        }

        public bool Remove(ISimlParser item)
        {
            // Removes whichever parser is registered under this tag, not necessarily this
            // instance.
            return _dictionary.Remove(item.TagName);
        }

        public int Count => _dictionary.Count;

        public bool IsReadOnly => false;

        #endregion
    }
}
