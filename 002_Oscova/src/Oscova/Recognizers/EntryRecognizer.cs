using System;
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Extensions;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace Melrono.Bot.Oscova.Recognizers
{
    /// <summary>
    /// Base class for recognizing entries in a source message
    /// </summary>
    /// <seealso cref="Melrono.Bot.Oscova.Interfaces.IBakableRecognizer" />
    /// <seealso cref="Melrono.Bot.Oscova.Interfaces.IEntityRecognizer" />
    public abstract class EntryRecognizer : IBakableRecognizer, IEntityRecognizer
    {
        private readonly StringComparer _comparer;
        private readonly string _type;
        private EntryCollection _entries;
        private Regex _entriesRegex;
        private bool _isBaked;

        /// <summary>
        /// Creates an instance of entity based out of provided regular expression match.
        /// </summary>
        /// <param name="match">The match item identified by this recognizer</param>
        /// <returns></returns>
        protected abstract IEntity CreateEntity(MatchItem match);

        /// <summary>
        /// Initializes a new instance of the <see cref="EntryRecognizer" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="comparer">The comparer.</param>
        protected EntryRecognizer(string type, StringComparer comparer)
        {
            _type = type;
            _comparer = comparer;
            Entries = new EntryCollection(Comparer);
            IsBaked = false;
        }

        /// <summary>
        /// Gets the comparer used for comparing entity strings
        /// </summary>
        /// <value>
        /// The comparer.
        /// </value>
        public StringComparer Comparer
        {
            get { return _comparer; }
        }

        /// <summary>
        /// Gets the type of the current intent entity.
        /// </summary>
        /// <value>
        /// The entity type.
        /// </value>
        public string EntityType
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the collection of entires registered in this recognizer.
        /// </summary>
        /// <value>
        /// The entries.
        /// </value>
        public EntryCollection Entries
        {
            get { return _entries; }
            set { _entries = value; }
        }

        /// <summary>
        /// Gets the regular expression used to identify the entities.
        /// </summary>
        /// <value>
        /// The entries regex.
        /// </value>
        public Regex EntriesRegex
        {
            get { return _entriesRegex; }
            private set { _entriesRegex = value; }
        }

        /// <summary>
        /// Parses the specified message for relevant intent entities.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public EntityCollection Parse(Request request)
        {
            // Baking happens lazily on the first Parse. Entries added after that are not in
            // EntriesRegex until Bake runs again or IsBaked is set back to false.
            if (!IsBaked)
                Bake();

            // Entities keep the order MatchAll yields them. A null from CreateEntity drops that
            // match rather than adding an empty slot.
            EntityCollection entities = new EntityCollection();
            foreach (var match in request.NormalizedText.MatchAll(Entries, EntriesRegex))
            {
                IEntity entity = CreateEntity(match);
                if (entity != null)
                    entities.Add(entity);
            }
            return entities;
        }

        /// <summary>
        /// Gets a value indicating whether the entires being recognized by this instance is baked.
        /// </summary>
        /// <value>
        /// <c>true</c> if baked; otherwise, <c>false</c>.
        /// </value>
        public bool IsBaked
        {
            get { return _isBaked; }
            set { _isBaked = value; }
        }

        /// <summary>
        /// Bakes all the entires being recognized by this instance.
        /// </summary>
        /// <returns></returns>
        public void Bake()
        {
            OscovaBot.Logger.Trace("Baking " + this.EntityType);

            // Longer entries go first in the rebuilt collection that the joined pattern is built
            // from, e.g. "new york city" ahead of "new york".
            var orderedEntries = Entries.OrderByDescending(s => s.Value.Length);
            // OrderByDescending is lazy but has already captured the old collection, so AddRange
            // enumerates the old entries into this fresh one. Reusing Comparer keeps key lookups
            // behaving as before.
            Entries = new EntryCollection(Comparer);
            Entries.AddRange(orderedEntries);

            // Regex case sensitivity follows the comparer so regex matches and Entries lookups
            // agree. For example, OrdinalIgnoreCase leads to RegexOptions.IgnoreCase.
            if (Utility.Text.ComparerIgnoresCase(Entries.Comparer))
                EntriesRegex = RegexProvider.GetCompiledRegex(Entries.GetJoinedWordPattern(), RegexOptions.IgnoreCase);
            else
                EntriesRegex = RegexProvider.GetCompiledRegex(Entries.GetJoinedWordPattern());

            // Set only after the regex is built, so an exception above leaves IsBaked false and
            // the next Parse tries again.
            IsBaked = true;
        }

    }
}
