/*
 * Stores intent actions keyed by their ID. IDs are compared case-insensitively, and Add throws
 * when an ID is already present.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Melrono.Bot.Oscova.Collections
{
    public sealed class IntentActionCollection : ICollection<IntentAction>
    {
        private readonly Dictionary<string, IntentAction> actions;

        internal IntentActionCollection()
        {
            // OrdinalIgnoreCase means IDs such as "Greet" and "greet" name the same action for
            // Add, Contains, Remove and the indexer.
            actions = new Dictionary<string, IntentAction>(System.StringComparer.OrdinalIgnoreCase);
        }

        public IntentAction this[string actionId] => actions[actionId];

        public IEnumerator<IntentAction> GetEnumerator()
        {
            // The values come back in the dictionary's own order, which is not guaranteed to match
            // the order they were added.
            return actions.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(IntentAction item)
        {
            // The exception message is the localized text with the duplicate ID appended directly
            // after it.
            if (actions.ContainsKey(item.ID))
                throw new Exception(Localization.Get("#Oscova.Exception.StateAlreadyExist")+item.ID);
            actions.Add(item.ID, item);
        }

        public void Clear()
        {
            actions.Clear();
        }

        public bool Contains(IntentAction item)
        {
            return Contains(item.ID);
        }

        public bool Contains(string actionId)
        {
            return actions.ContainsKey(actionId);
        }

        public void CopyTo(IntentAction[] array, int arrayIndex)
        {
            actions.Values.CopyTo(array, arrayIndex);
        }

        public bool Remove(IntentAction item)
        {
            // Removal is by ID alone, so it deletes whichever action currently holds that ID, even
            // if it is a different instance.
            return actions.Remove(item.ID);
        }

        public int Count => actions.Count;
        public bool IsReadOnly => false;
    }
}
