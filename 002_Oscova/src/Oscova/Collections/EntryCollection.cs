using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Melrono.Bot.Oscova.Collections
{
    /// <summary>
    /// Value is fixed at construction. Reference is set by the collection when the entry is added
    /// as a synonym. Index records the list position the entry was given when it was added.
    /// </summary>
    public class Entry
    {
        private readonly string value;
        private string reference;
        private int index;

        public Entry(string value)
        {
            this.value = value;
        }

        public string Value => value;
        public string Reference { get { return reference; } internal set { reference = value; } }
        public int Index {
            get => index;
            set => index = value;
        }
    }

    /// <summary>
    /// Keeps a dictionary for lookups by value, using the supplied comparer, and a list for
    /// positional order. Values that are equal under the comparer count as duplicates: the first
    /// one added is kept and later ones are only logged.
    /// </summary>
    public class EntryCollection : ICollection<Entry>
    {
        private readonly StringComparer comparer;
        private readonly Dictionary<string, Entry> indexedEntries;
        private List<Entry> entries;

        public EntryCollection(StringComparer comparer)
        {
            this.comparer = comparer;
            this.indexedEntries = new Dictionary<string, Entry>(comparer);
            this.entries = new List<Entry>();
        }

        public StringComparer Comparer => comparer;

        /// <summary>
        /// OrderByDescending is a stable sort, so entries of equal length keep their current
        /// relative order. For example, "ab", "xyz", "cd" becomes "xyz", "ab", "cd". Entry.Index
        /// values are not touched here.
        /// </summary>
        public void OrderByEntryLength()
        {
            var orderedEntries = this.entries.OrderByDescending(s => s.Value.Length);
            this.entries = new List<Entry>(orderedEntries);
        }

        /// <summary>
        /// Gets the entry with the specified entry value.
        /// </summary>
        /// <value>
        /// The entry.
        /// </value>
        public Entry this[string entryValue] => indexedEntries[entryValue];

        /// <summary>
        /// Follows the current list order, which OrderByEntryLength can change.
        /// </summary>
        public Entry this[int index] => entries[index];

        /// <summary>
        /// Returns the Index stored at Add time. Throws KeyNotFoundException if the value is
        /// absent.
        /// </summary>
        public int IndexOf(string entryValue)
        {
            return indexedEntries[entryValue].Index;
        }

        public void Add(string entryValue)
        {
            this.Add(new Entry(entryValue));
        }

        /// <summary>
        /// A null Value makes the dictionary throw ArgumentNullException.
        /// </summary>
        public void Add(Entry entry)
        {
            if (!indexedEntries.ContainsKey(entry.Value))
            {
                indexedEntries.Add(entry.Value, entry);
                entries.Add(entry);
            }
            else {
                OscovaBot.Logger.Warn<EntryCollection>(string.Format(Localization.Get("#Oscova.Warn.SynonymitizerDuplicateEntry"), entry.Value));
                return;
            }

            // Set after appending, so Count - 1 is this entry's own slot. With two entries already
            // present, the new one gets Index 2.
            entry.Index = entries.Count - 1;
        }

        public void Add(string item, System.Collections.Generic.IEnumerable<string> synonyms)
        {
            // Skipping an existing item avoids the duplicate warning that Add would log.
            if (!Contains(item))
            {
                Entry entry = new Entry(item);
                Add(entry);
            }
            AddSynonyms(item, synonyms);
        }

        public void AddSynonyms(string item, System.Collections.Generic.IEnumerable<string> synonymsList)
        {
            foreach (var synonim in synonymsList)
            {
                if (!Contains(synonim))
                {
                    Entry synonimEntry = new Entry(synonim) { Reference = item };
                    Add(synonimEntry);
                }
                else if (this[synonim].Reference == null)
                {
                    this[synonim].Reference = item;
                }
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<Entry> GetEnumerator()
        {
            return this.entries.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds the range.
        /// </summary>
        /// <param name="entries">The entries.</param>
        public void AddRange(IEnumerable<Entry> entries)
        {
            foreach (Entry entry in entries)
            {
                Add(entry);
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            this.indexedEntries.Clear();
            this.entries.Clear();
        }

        /// <summary>
        /// Determines whether the underlying collection contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        /// <returns>
        /// true if item is found in the collection; otherwise, false.
        /// </returns>
        public bool Contains(Entry item)
        {
            return Contains(item.Value);
        }

        /// <summary>
        /// Determines whether the underlying collection contains the specified value.
        /// </summary>
        /// <param name="entryValue">The value to locate.</param>
        /// <returns>True if the value is found, otherwise false.</returns>
        public bool Contains(string entryValue)
        {
            return indexedEntries.ContainsKey(entryValue);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(Entry[] array, int arrayIndex)
        {
            this.entries.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the underlying collection.
        /// </summary>
        /// <param name="item">The object to remove.</param>
        /// <returns>
        /// true if item was successfully removed from the collection; otherwise, false. This method also returns false if item is not found in the original collection.
        /// </returns>
        public bool Remove(Entry item)
        {
            // Looks the entry up by value and removes the stored instance. A different Entry
            // object with an equal value therefore removes the stored one.
            if(indexedEntries.ContainsKey(item.Value))
            {
                this.entries.Remove(this.indexedEntries[item.Value]);
                this.indexedEntries.Remove(item.Value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the number of items in the underlying collection.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count => this.entries.Count;

        public bool IsReadOnly => false;
    }
}
