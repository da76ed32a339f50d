using System;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Utilities;

namespace Melrono.Bot.Oscova.Recognizers
{
    /// <summary>
    /// Recognizes registered entries from a given source message
    /// </summary>
    public class EntityRecognizer : EntryRecognizer
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityRecognizer"/> class, StringComparer.OrdinalIgnoreCase is used as the default comparer.
        /// </summary>
        /// <param name="type">The type of entity that would be recognized by this recognizer.</param>
        public EntityRecognizer(string type) : this(type, StringComparer.OrdinalIgnoreCase) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityRecognizer"/> class.
        /// </summary>
        /// <param name="type">The type of entity that would be recognized by this recognizer.</param>
        /// <param name="comparer">The comparer.</param>
        public EntityRecognizer(string type, StringComparer comparer) : base(type, comparer) { }

        /// <summary>
        /// Creates an instance of entity based out of provided regular expression match.
        /// </summary>
        /// <param name="match">The match item identified by this recognizer</param>
        /// <returns></returns>
        protected override IEntity CreateEntity(MatchItem match)
        {
            var value = match.Value;
            var entity = new Entity(EntityType) { Value = value };
            // The entry is looked up by the matched text itself. A null or empty Reference leaves
            // the entity's Reference at its default.
            if (!string.IsNullOrEmpty(Entries[value].Reference))
                entity.Reference = Entries[value].Reference;
            // Index is the start position of the match in the normalized text, as reported by the
            // match item.
            entity.Index = match.Index;
            return entity;
        }

    }
}
