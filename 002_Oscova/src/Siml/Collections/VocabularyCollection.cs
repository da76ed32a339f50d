/*
 * Counts how often tokens occur, keyed by token ignoring case, and only when the bot's
 * configuration enables vocabulary storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Melrono.Utilities;
using Melrono.Utilities.Extensions;

namespace Melrono.Bot.Siml.Collections
{
    public class VocabularyCollection : ICollection<VocabularyItem>
    {
        private readonly Dictionary<string, VocabularyItem> _items;
        private readonly SimlBot _bot;

        public VocabularyItem this[string token]
        {
            get { return _items.Get(token); }
        }

        public VocabularyCollection(SimlBot bot)
        {
            _items = new Dictionary<string, VocabularyItem>(StringComparer.OrdinalIgnoreCase);
            _bot = bot;
        }

        public void Add(string token)
        {
            if (!_bot.Configuration.StoreVocabulary)
            {
                return;
            }

            // Tokens listed in the bot's filter keywords are never counted.
            if (_bot.FilterKeywords.Contains(token))
            {
                return;
            }

            VocabularyItem item;
            // Because keys ignore case, "Hello" and "hello" share one entry; a token seen a second
            // time raises its stored Frequency by one.
            if (_items.TryGetValue(token, out item))
            {
                _items[token].Frequency = item.Frequency + 1;
            }
            else
            {
                _items.Add(token, new VocabularyItem(token));
            }
        }

        /// <summary>
        /// Unlike Add(string), this skips the filter keyword check and stores the item under its
        /// own Token.
        /// </summary>
        public void Add(VocabularyItem item)
        {
            if (!_bot.Configuration.StoreVocabulary)
            {
                return;
            }

            _items.Put(item.Token, item);
        }

        public IEnumerator<VocabularyItem> GetEnumerator()
        {            
            return _items.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// Matches by token, ignoring case, not by item reference, so a different item with the
        /// same token counts as contained.
        /// </summary>
        public bool Contains(VocabularyItem item)
        {
            return _items.ContainsKey(item.Token);
        }

        public void CopyTo(VocabularyItem[] array, int arrayIndex)
        {
            _items.Values.CopyTo(array, arrayIndex);
        }

        public bool Remove(VocabularyItem item)
        {
            // Removes whatever entry holds this token, which may be a different instance than the
            // item passed.
            return _items.Remove(item.Token);
        }

        public int Count => _items.Count;
        public bool IsReadOnly => false;
    }
}
