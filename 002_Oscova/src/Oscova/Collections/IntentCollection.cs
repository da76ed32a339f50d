/*
 * Holds an ordered list of IntentResult values together with the OscovaBot they belong to. The bot
 * is fixed when the collection is built and can be read back through Bot; otherwise it behaves
 * like a plain list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Melrono.Bot.Oscova.Collections
{
    public class IntentCollection : ICollection<IntentResult>
    {
        private readonly List<IntentResult> collection;
        private readonly OscovaBot bot;

        public IntentCollection(OscovaBot bot)
        {
            this.bot = bot;
            this.collection = new List<IntentResult>();
        }

        /// <summary>
        /// Results are appended in enumeration order after the base constructor has stored the bot
        /// and created an empty list.
        /// </summary>
        public IntentCollection(OscovaBot bot, IEnumerable<IntentResult> results)
            : this(bot)
        {
            this.collection.AddRange(results);
        }

        public OscovaBot Bot => bot;

        public IntentResult this[int index] => collection[index];

        public IEnumerator<IntentResult> GetEnumerator()
        {
            return this.collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(IntentResult item)
        {
            this.collection.Add(item);
        }

        public void Clear()
        {
            this.collection.Clear();
        }

        /// <summary>
        /// Membership and removal use IntentResult's default equality. Remove deletes only the
        /// first match.
        /// </summary>
        public bool Contains(IntentResult item)
        {
            return this.collection.Contains(item);
        }

        public void CopyTo(IntentResult[] array, int arrayIndex)
        {
            this.collection.CopyTo(array, arrayIndex);
        }

        public bool Remove(IntentResult item)
        {
            return this.collection.Remove(item);
        }

        public int Count => this.collection.Count;
        public bool IsReadOnly => false;
    }
}
