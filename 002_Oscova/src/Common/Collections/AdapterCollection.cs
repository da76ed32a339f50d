using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Melrono.Bot.Siml;
using Melrono.Bot.Common.Interfaces;
using Melrono.Utilities.Extensions;

namespace Melrono.Bot.Common.Collections
{
    /// <summary>
    /// A collection that houses all the adapters.
    /// </summary>
    /// <typeparam name="T">The type of adapter the collection can contain.</typeparam>
    public class AdapterCollection<T> : ISimlAdapterCollection<T> where T : ICoreSimlAdapter
    {
        /// <summary>
        /// Adapters are keyed by their TagName, so the collection holds at most one adapter per tag
        /// name.
        /// </summary>
        private readonly Dictionary<XName, T> _dictionary;

        /// <summary>
        /// A constructor that initializes this object.
        /// </summary>
        public AdapterCollection()
        {
            _dictionary = new Dictionary<XName, T>();
        }

        /// <summary>
        /// Add all handlers to this list.
        /// </summary>
        /// <param name="handlers">The range of handlers to add.</param>
        public void AddRange(params T[] handlers)
        {
            // Dictionary.Add throws ArgumentException on a TagName that is already present,
            // including a repeat within handlers itself. Handlers added before the repeat stay in
            // the collection.
            foreach (var baseTag in handlers)
                _dictionary.Add(baseTag.TagName, baseTag);
        }

        /// <summary>
        /// Add the given handler to this list.
        /// </summary>
        /// <param name="handler">The handler to be added to this list.</param>
        public void Add(T handler)
        {
            // Unlike AddRange, a second adapter for an existing tag name is silently ignored. The
            // first registration is kept and never replaced.
            if (_dictionary.ContainsKey(handler.TagName) == false)
                _dictionary.Add(handler.TagName, handler);
        }

        /// <summary>
        /// Removes all handlers from the list.
        /// </summary>
        public void Clear()
        {
            _dictionary.Clear();
        }

        /// <summary>
        /// Gets the handler with specified <paramref name="name" /> (tag).
        /// </summary>
        /// <value>
        /// The <see cref="T"/>.
        /// </value>
        /// <param name="name">The name of the tag for which the handler is needed from this list.</param>
        /// <returns>The individual tag with the name given in <paramref name="name" /> parameter.</returns>
        public T this[XName name] => _dictionary.TryGetValue(name, out var tag) ? tag : default(T);

        /// <summary>
        /// Determines whether a certain tag with specified <paramref name="name" /> exists in this list.
        /// </summary>
        /// <param name="name">The name of the tag to search in this list.</param>
        /// <returns>
        ///   <c>true</c> if the specified tag exists; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string name)
        {
            // The string converts implicitly to an XName, so a namespaced tag must be given as
            // "{namespace}local". A null name converts to null, and ContainsKey then throws
            // ArgumentNullException.
            return _dictionary.ContainsKey(name);
        }

        /// <summary>
        /// Determines whether this list contains the givem adapter.
        /// </summary>
        /// <param name="tagAdapter">A tag handler to search in this list.</param>
        /// <returns>
        ///   <c>true</c> if the <paramref name="tagAdapter" /> exists otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(T tagAdapter)
        {
            // Membership is decided by tag name alone. A different instance with the same TagName
            // counts as contained.
            return _dictionary.ContainsKey(tagAdapter.TagName);
        }

        /// <summary>
        /// Copies the handlers of this list to the specified <paramref name="array" /> starting at given
        /// <paramref name="arrayIndex"/>.
        /// </summary>
        /// <param name="array">The destination array to which items are copied to from this list.</param>
        /// <param name="arrayIndex">Index of the array where the items are to copied to.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            // Items come out in dictionary enumeration order. The array must have room for Count
            // items from arrayIndex on.
            _dictionary.Values.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes a handler from this list.
        /// </summary>
        /// <param name="item">The tag hadnler to remove from this list.</param>
        /// <returns>
        ///   <c>true</c> if the item is successfully removed from this list; otherwise, <c>false</c>.
        /// </returns>
        public bool Remove(T item)
        {
            // Removes whatever adapter is registered under item's TagName, even if it is a
            // different instance.
            return _dictionary.Remove(item.TagName);
        }

        /// <summary>
        /// Gets the number of handlers in this list.
        /// </summary>
        public int Count => _dictionary.Count;

        /// <summary>
        /// Gets a value indicating whether modifying this list is possible.
        /// </summary>
        public bool IsReadOnly => false;

        /// <summary>
        /// Gets the strongly typed enumerator of the handlers in this list.
        /// </summary>
        /// <returns>Enumerator to enumerate over the handlers in this list.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // Adding or removing adapters while this enumerator is in use makes it throw
            // InvalidOperationException.
            return _dictionary.Values.GetEnumerator();
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>Enumerator to enumerate over the handlers in this list.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
