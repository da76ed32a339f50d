/*
 * Holds vocabulary entries in a dictionary keyed by each entry's word, compared ordinally and
 * ignoring case, so lookups by string and by WordInfo both resolve through that key. Each WordInfo
 * carries its word, its own case-insensitive synonym set, a count starting at one and internal
 * flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Melrono.Bot.Oscova.Collections
{
    public class WordCollection : ICollection<WordInfo>
    {
        private readonly Dictionary<string, WordInfo> _wordInfoCollection;
        private readonly Language _language;

        internal WordCollection(Language language)
        {
            _language = language;
            // With case-insensitive keys, "Run" and "run" share one entry, and every add, lookup
            // and remove below follows that rule.
            _wordInfoCollection = new Dictionary<string, WordInfo>(StringComparer.OrdinalIgnoreCase);
        }

        Language Language => _language;

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public IEnumerator<WordInfo> GetEnumerator() => _wordInfoCollection.Values.GetEnumerator();

        /// <summary>
        /// Throws KeyNotFoundException when the word is absent, so call Contains or Find first.
        /// </summary>
        public WordInfo this[string word] => _wordInfoCollection[word];

        public void Add(WordInfo item)
        {
            // Assigning through the indexer means a second item with the same word replaces the
            // first instead of throwing, and Count does not grow.
            _wordInfoCollection[item.Value] = item;
        }

        public void Add(string word)
        {
            // Overwrites any existing entry for the word with a fresh WordInfo, which resets its
            // synonyms to empty and its count to 1.
            _wordInfoCollection[word] = new WordInfo(word);
        }

        public void Clear()
        {
            _wordInfoCollection.Clear();
        }

        public bool Contains(WordInfo item)
        {
            return Contains(item.Value);
        }

        public bool Contains(string word)
        {
            return _wordInfoCollection.ContainsKey(word);
        }

        public void CopyTo(WordInfo[] array, int arrayIndex)
        {
            _wordInfoCollection.Values.CopyTo(array, arrayIndex);
        }


        public bool Remove(WordInfo item)
        {
            // Removes whatever entry is stored under item.Value, even if that entry is a different
            // instance.
            return _wordInfoCollection.Remove(item.Value);
        }

        internal bool Find(string s, out WordInfo wordInfo)
        {
            // On a miss, returns false and sets wordInfo to null.
            return _wordInfoCollection.TryGetValue(s, out wordInfo);
        }

        public int Count => _wordInfoCollection.Count;

        public bool IsReadOnly => false;
    }

    public class WordInfo
    {
        private bool _canServeAsAdjective;
        private bool _canServeAsAdverb;
        private int _count;
        private readonly string _value;
        private readonly HashSet<string> _synonyms;

        public WordInfo(string value)
        {
            _value = value;
            // Synonym checks ignore case, so "Big" matches a stored "big".
            _synonyms = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            Count = 1;
            CanServeAsAdverb = false;
            CanServeAsAdjective = false;
        }

        internal bool CanServeAsAdverb
        {
            get { return _canServeAsAdverb; }
            set { _canServeAsAdverb = value; }
        }

        internal bool CanServeAsAdjective
        {
            get { return _canServeAsAdjective; }
            set { _canServeAsAdjective = value; }
        }

        internal int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        public string Value => _value;
        public HashSet<string> Synonyms => _synonyms;
        internal bool IsPartOfExpression { get; set; }
        internal bool IsEntityDataSet { get; set; }
    }
}
