/*
 * Holds an intent's prompts keyed by entity type, ignoring case, so at most one prompt per type is
 * kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Melrono.Bot.Oscova.Attributes;

namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// The prompts of an intent by the entity type they ask for.
    /// </summary>
    internal class PromptCollection : IEnumerable<PromptAttribute>
    {
        private readonly Dictionary<string, PromptAttribute> _prompts;

        public PromptCollection()
        {
            _prompts = new Dictionary<string, PromptAttribute>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies the entries into a new dictionary, but the prompt objects themselves are shared
        /// with the source.
        /// </summary>
        public PromptCollection(PromptCollection prompts) : this()
        {
            foreach (var prompt in prompts)
            {
                Add(prompt);
            }
        }

        /// <summary>
        /// A type with no prompt throws KeyNotFoundException, so check Contains first.
        /// </summary>
        public PromptAttribute this[string entityType] => _prompts[entityType];

        public int Count => _prompts.Count;

        /// <summary>
        /// Adding a second prompt for a type replaces the first rather than throwing.
        /// </summary>
        public void Add(PromptAttribute prompt) => _prompts[prompt.EntityType] = prompt;

        public bool Contains(string entityType) => _prompts.ContainsKey(entityType);

        public bool Remove(string entityType) => _prompts.Remove(entityType);

        public IEnumerator<PromptAttribute> GetEnumerator() => _prompts.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
