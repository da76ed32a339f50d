/*
 * Keeps XML elements indexed by their tag name plus their Name attribute, so one element can be
 * looked up as, say, a Concept named Greet. Each key is built by GetKey as "tag:name", and both
 * Add and Remove derive it from the element itself. Elements without a Name attribute are never
 * stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Melrono.Bot.Common.Collections
{
    public class NamedElementCollection : ICollection<XElement>
    {
        #region Constructor

        private readonly Dictionary<string, XElement> _dictionary;

        public NamedElementCollection()
        {
            // Keys compare without case, so an element stored as "Concept:Greet" is found by
            // this["concept", "GREET"] and by Contains("CONCEPT", "greet").
            _dictionary = new Dictionary<string, XElement>(
                StringComparer.OrdinalIgnoreCase);
        }

        #endregion

        #region Helpers

        private static string GetKey(string tag, string name)
        {
            return $"{tag}:{name}";
        }

        /// <summary>
        /// An empty key means the element has no Name attribute; Add and Remove take it as a signal
        /// to do nothing.
        /// </summary>
        private static string GetKey(XElement element)
        {
            var name = element.Attribute(SimlTags.NameAttribute);
            if (name == null)
                return string.Empty;

            // XName.ToString puts a namespace in braces, as "{ns}Concept", so a namespaced element
            // is only found when the tag passed in carries the same prefix.
            return GetKey(element.Name.ToString(), name.Value);
        }
        #endregion

        /// <summary>
        /// Gets the element with the specified tag name and element name.
        /// </summary>
        /// <param name="tag">The element tag.</param>
        /// <param name="name">The element name.</param>
        public XElement this[string tag, string name] => _dictionary[GetKey(tag, name)];

        /// <summary>
        /// Determines whether an element with specified tag and name exists in this collection.
        /// </summary>
        public bool Contains(string tag, string name)
        {
            var key = GetKey(tag, name);
            return _dictionary.ContainsKey(key);
        }

        #region IEnumerable implementation

        public IEnumerator<XElement> GetEnumerator()
        {
            return _dictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICollection implementation
        public void Add(XElement item)
        {
            var key = GetKey(item);
            // Dictionary.Add throws on a repeated key, so adding a second element with the same
            // tag and Name fails.
            if (!string.IsNullOrEmpty(key))
                _dictionary.Add(key, item);
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        public bool Contains(XElement item)
        {
            // Runs a linear scan over the stored values rather than a key lookup.
            return _dictionary.Values.Contains(item);
        }

        public void CopyTo(XElement[] array, int arrayIndex)
        {
            _dictionary.Values.CopyTo(array, arrayIndex);
        }

        public bool Remove(XElement item)
        {
            // Removal goes by key, so any stored element with the same tag and Name is removed,
            // even if it is not the instance passed in.
            var key = GetKey(item);
            if (!string.IsNullOrEmpty(key))
                return _dictionary.Remove(key);

            return false;
        }

        public int Count => _dictionary.Count;


        public bool IsReadOnly => false;
        #endregion
    }
}
