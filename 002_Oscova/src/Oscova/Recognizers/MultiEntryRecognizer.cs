using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Extensions;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Utilities;

namespace Melrono.Bot.Oscova.Recognizers
{
    /// <summary>
    /// Base class for recognizing multiple list of entries in a source message
    /// </summary>
    /// <seealso cref="Melrono.Bot.Oscova.Interfaces.IBakableRecognizer" />
    /// <seealso cref="Melrono.Bot.Oscova.Interfaces.IEntityRecognizer" />
    public abstract class MultiEntryRecognizer : IBakableRecognizer, IEntityRecognizer
    {
        private readonly Dictionary<EntryCollection, Regex> _entryRegexTable;
        private readonly List<EntryCollection> _entryList;
        private readonly string _type;
        /// <summary>
        /// Stays false until Bake runs. Setting IsBaked to false makes the next Parse rebuild every
        /// regex.
        /// </summary>
        private bool _isBaked;

        /// <summary>
        /// Creates an instance of entity based out of provided regular expression match.
        /// </summary>
        /// <param name="match">The match item identified by this recognizer</param>
        /// <returns></returns>
        protected abstract IEntity CreateEntity(MatchItem match);

        /// <summary>
        /// Gets the entry table use by this instance to recognize entires.
        /// </summary>
        /// <value>
        /// The entry regex table.
        /// </value>
        protected Dictionary<EntryCollection, Regex> EntryRegexTable
        {
            get { return _entryRegexTable; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiEntryRecognizer" /> class.
        /// </summary>
        protected MultiEntryRecognizer(string type)
        {
            _type = type;
            _entryList = new List<EntryCollection>();
            _entryRegexTable = new Dictionary<EntryCollection, Regex>();
        }

        /// <summary>
        /// Gets the collection of entire lists        
        /// </summary>
        /// <value>
        /// The entry list.
        /// </value>
        public List<EntryCollection> EntryList
        {
            get { return _entryList; }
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
        /// Parses the specified message for relevant intent entities.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public EntityCollection Parse(Request request)
        {
            // Baking happens lazily on the first Parse. Collections added to EntryList after that
            // are not recognized until IsBaked is reset or Bake is called again.
            if (!IsBaked)
                Bake();

            EntityCollection entities = new EntityCollection();
            string requestMessage = request.NormalizedText;
            // The table must not change while it is enumerated. A Bake running during this loop
            // would make the enumeration throw.
            foreach (var entryCollection in EntryRegexTable.Keys)
            {
                Regex regex;
                if (EntryRegexTable.TryGetValue(entryCollection, out regex))
                {
                    foreach (var item in requestMessage.MatchAll(entryCollection, regex))
                    {
                        // A null entity means the derived class rejected this match, so nothing is
                        // added.
                        IEntity entity = CreateEntity(item);
                        if (entity != null)
                            entities.Add(entity);
                    }
                }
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
            // Clearing first makes a re-bake replace the previous regexes instead of piling new
            // keys next to them.
            EntryRegexTable.Clear();
            foreach (var entryCollection in EntryList)
            {
                // Entries are sorted longest first, for example "new york city" ahead of "new
                // york". This ordered copy, not the original collection, is the key later handed
                // to MatchAll.
                var orderedEntries = entryCollection.OrderByDescending(s => s.Value.Length);
                // The copy keeps the source comparer so its case rules carry over to matching.
                EntryCollection targetEntryCollection = new EntryCollection(entryCollection.Comparer);
                targetEntryCollection.AddRange(orderedEntries);

                // The comparer decides whether the regex ignores case, so the regex and the entry
                // comparisons agree on casing.
                if (Utility.Text.ComparerIgnoresCase(targetEntryCollection.Comparer))
                {
                    Regex regex = RegexProvider.GetCompiledRegex(entryCollection.GetJoinedWordPattern(), RegexOptions.IgnoreCase);
                    EntryRegexTable.Add(targetEntryCollection, regex);
                }
                else
                {
                    Regex regex = RegexProvider.GetCompiledRegex(entryCollection.GetJoinedWordPattern());
                    EntryRegexTable.Add(targetEntryCollection, regex);
                }
            }
            // This is set only after every collection compiled. If a compile throws, IsBaked stays
            // false and the next Parse bakes again from a cleared table.
            IsBaked = true;
        }

    }
}
