using System;
using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Siml.Interfaces;
using Melrono.Utilities;

namespace Melrono.Bot.Siml.Collections
{
    /// <summary>
    /// Represents a generic set collection item.
    /// </summary>
    public class SetItem : ISet
    {
        private readonly HashSet<string> _items;
        private readonly string _name;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetItem"/> class.
        /// </summary>
        /// <param name="name">The name of the set.</param>
        public SetItem(string name)
        {
            // Ordinal case-insensitive comparer, so "Red" and "red" are one entry and either
            // spelling matches in Contains.
            _items = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            _name = name;
        }

        /// <summary>
        /// If the set contains the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns>System.Boolean.</returns>
        public virtual bool Contains(string value, string parameter)
        {
            // The parameter is ignored here; the method is virtual so derived sets can use it.
            return _items.Contains(value);
        }

        public IEnumerable<string> GetValues(string parameter = "")
        {
            // Returns the live set rather than a copy, so later additions show through, and adding
            // while a caller enumerates makes that enumeration throw.
            return _items;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name => _name;

        /// <summary>
        /// Adds the specified words.
        /// </summary>
        /// <param name="words">The words.</param>
        public void Add(params string[] words)
        {
            foreach (var word in words)
            {
                // A word already present in any casing is skipped, and the first spelling added is
                // kept.
                _items.Add(word);
            }
        }

        /// <summary>
        /// Adds the range.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public void AddRange(IEnumerable<string> collection)
        {
            foreach (var item in collection)
            {
                _items.Add(item);
            }
        }
    }
}
