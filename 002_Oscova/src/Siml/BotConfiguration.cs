/*
 * Holds a bot's settings as one mutable object, with identity, feature switches, parent-bot
 * options, size limits, idle and timeout spans, and text encoding. Every property is a plain
 * backing field whose setter stores the value and then calls OnPropertyChanged from ViewModelBase
 * with its own name, without comparing against the old value or validating it. The constructor
 * fills in defaults through those same setters: every switch on, every collection limit at
 * int.MaxValue, both idle spans at 31 days, a 5-second timeout, UTF-8, and a history limit of 10.
 * Static members supply the default spans and the shared lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Melrono.Bot.Siml.Helper;
using Melrono.Bot.Siml.Interfaces;
using Melrono.Utilities;
using Melrono.Utilities.Components;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Under this attribute DataContractSerializer is opt-in: only members marked DataMember are
    /// written, and none of the members shown here carry that mark.
    /// </summary>
    [DataContract]
    public sealed class BotConfiguration : ViewModelBase
    {
        /// <summary>
        /// The float 31f is widened to double for TimeSpan.FromDays, giving exactly 31 days, and
        /// the constructor uses it as the default MaxUserIdleTime.
        /// </summary>
        private static readonly TimeSpan PermanentUser = TimeSpan.FromDays(31f);

        /// <summary>
        /// Static readonly fields initialize in textual order, so PermanentUser must stay declared
        /// above this line; if the two were swapped, PermanentBot would copy a still-default
        /// TimeSpan.Zero.
        /// </summary>
        private static readonly TimeSpan PermanentBot = PermanentUser;

        /// <summary>
        /// Default for BotTimeout: the float 5f becomes exactly 5 seconds.
        /// </summary>
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(5f);

        internal static readonly string[] CommonAbbreviations =
        {
            "acetaminophen", "albuterol", "A dot M", "amox"
        };

        internal const int InternalLimit = 250;

        /// <summary>
        /// Pattern symbols and tree markers, which are kept out of the vocabulary.
        /// </summary>
        internal static IEnumerable<string> DefaultFilterWords => new[]
        {
            Graph.Symbols.ZeroOrMore, Graph.Symbols.ZeroOrMoreHash, Graph.Symbols.ZeroOrOne, Graph.Symbols.ZeroOrOneHash,
            Graph.Symbols.Blank, Keyword.COMPATIBILITY_NORMAL.Key, Keyword.COMPATIBILITY_EVENT.Key,
            Keyword.DUMMY_THAT_REFERENCE.Key, Keyword.DUMMY_TOPIC_REFERENCE.Key
        };

        /// <summary>
        /// Backing fields for the public properties; this class writes them only through the
        /// property setters, including in the constructor, so a direct field write elsewhere in the
        /// class would skip the change notification.
        /// </summary>
        private string _botId;
        private ICacheManager _cacheManager;
        private bool _allowRegex;
        private bool _allowSets;
        private bool _allowMaps;
        private bool _allowFilters;
        private bool _allowJavaScript;
        private bool _allowStacking;
        private bool _allowEmotions;
        private bool _allowConditionsInPattern;
        private bool _allowConditionsInPublicPattern;
        private string _mainUserId;
        private bool _allowScriptsInPattern;
        private bool _allowPublicScriptsInPattern;
        private bool _allowLearning;
        private bool _allowRemembering;
        private bool _allowScripting;
        private bool _allowInteractionStorage;
        private bool _autoUserCreation;
        private bool _storeVocabulary;
        private bool _storeExamples;
        private bool _storePatternExamples;
        private SimlBot _parentBot;
        private bool _useParentFilters;
        private bool _useParentSplitters;
        private bool _useParentMaps;
        private bool _useParentRegex;
        private bool _useParentSets;
        private bool _useParentRandoms;
        private bool _useParentPhrases;
        private int _userHistoryLimit;
        private int _modelLimit;
        private int _mapLimit;
        private int _setLimit;
        private int _filterLimit;
        private int _splitterLimit;
        private int _regexLimit;
        private TimeSpan _maxUserIdleTime;
        private TimeSpan _maxBotIdleTime;
        private TimeSpan _botTimeout;
        private Encoding _encoding;

        /// <summary>
        ///     Creates a new bot configuration with default values.
        /// </summary>
        public BotConfiguration()
        {
            // Defaults are assigned through the properties, so each line also calls
            // OnPropertyChanged, and notifications fire in the order of these lines.
            CacheManager = new Helper.CacheManager();
            // Two separate calls give the bot and its main user their own generated ids, rather
            // than one shared value.
            BotId = Utility.Text.GetUniqueId();
            MainUserId = Utility.Text.GetUniqueId();
            // Every Allow and Store switch starts true, so a fresh configuration has all features
            // on and callers opt out by setting them false.
            AllowRegex = true;
            AllowSets = true;
            AllowMaps = true;
            AllowFilters = true;
            AllowLearning = true;
            AllowRemembering = true;
            AllowScripting = true;
            AllowJavaScript = true;
            AllowStacking = true;
            AllowEmotions = true;
            AllowConditionsInPattern = true;
            AllowConditionsInPublicPattern = true;
            AllowScriptsInPattern = true;
            AllowPublicScriptsInPattern = true;
            AllowInteractionStorage = true;
            AutoUserCreation = true;
            StoreExamples = true;
            StorePatternExamples = true;
            StoreVocabulary = true;
            // With no parent, HasParent is false; the UseParent switches set below keep their
            // values but are only stored here, independent of whether a parent exists.
            ParentBot = null;
            UseParentSplitters = true;
            UseParentFilters = true;
            UseParentMaps = true;
            UseParentRegex = true;
            UseParentSets = true;
            UseParentRandoms = true;
            UseParentPhrases = true;
            // int.MaxValue leaves these limits effectively uncapped; code that adds to one of them
            // in unchecked int arithmetic would wrap to a negative number.
            ModelLimit = int.MaxValue;
            SetLimit = int.MaxValue;
            MapLimit = int.MaxValue;
            FilterLimit = int.MaxValue;
            SplitterLimit = int.MaxValue;
            RegexLimit = int.MaxValue;
            // Both idle spans default to the same 31 days, since PermanentBot is initialized from
            // PermanentUser.
            MaxUserIdleTime = PermanentUser;
            MaxBotIdleTime = PermanentBot;
            BotTimeout = DefaultTimeout;
            // Inside this class the name Encoding denotes both the property and the type, and C#
            // resolves Encoding.UTF8 to the static member of System.Text.Encoding, whose instance
            // emits a byte-order mark as its preamble.
            Encoding = Encoding.UTF8;
            // Unlike the other limits, history is bounded by default, at 10 entries.
            UserHistoryLimit = 10;
        }

        /// <summary>
        /// No null or format check is made, so any string, including null or an empty one, replaces
        /// the generated id.
        /// </summary>
        public string BotId
        {
            get { return _botId; }
            set
            {
                _botId = value;
                OnPropertyChanged(nameof(BotId));
            }
        }

        public string MainUserId
        {
            get { return _mainUserId; }
            set
            {
                _mainUserId = value;
                OnPropertyChanged(nameof(MainUserId));
            }
        }

        /// <summary>
        /// The setter accepts null, which leaves the configuration without a cache manager until
        /// another one is assigned.
        /// </summary>
        public ICacheManager CacheManager
        {
            get { return _cacheManager; }
            set
            {
                _cacheManager = value;
                OnPropertyChanged(nameof(CacheManager));
            }
        }

        public bool AllowRegex
        {
            get { return _allowRegex; }
            set
            {
                _allowRegex = value;
                OnPropertyChanged(nameof(AllowRegex));
            }
        }

        public bool AllowSets
        {
            get { return _allowSets; }
            set
            {
                _allowSets = value;
                OnPropertyChanged(nameof(AllowSets));
            }
        }

        public bool AllowMaps
        {
            get { return _allowMaps; }
            set
            {
                _allowMaps = value;
                OnPropertyChanged(nameof(AllowMaps));
            }
        }

        public bool AllowFilters
        {
            get { return _allowFilters; }
            set
            {
                _allowFilters = value;
                OnPropertyChanged(nameof(AllowFilters));
            }
        }

        public bool AllowJavaScript
        {
            get { return _allowJavaScript; }
            set
            {
                _allowJavaScript = value;
                OnPropertyChanged(nameof(AllowJavaScript));
            }
        }

        public bool AllowStacking
        {
            get { return _allowStacking; }
            set
            {
                _allowStacking = value;
                OnPropertyChanged(nameof(AllowStacking));
            }
        }

        public bool AllowEmotions
        {
            get { return _allowEmotions; }
            set
            {
                _allowEmotions = value;
                OnPropertyChanged(nameof(AllowEmotions));
            }
        }

        public bool AllowConditionsInPattern
        {
            get { return _allowConditionsInPattern; }
            set
            {
                _allowConditionsInPattern = value;
                OnPropertyChanged(nameof(AllowConditionsInPattern));
            }
        }

        public bool AllowConditionsInPublicPattern
        {
            get { return _allowConditionsInPublicPattern; }
            set
            {
                _allowConditionsInPublicPattern = value;
                OnPropertyChanged(nameof(AllowConditionsInPublicPattern));
            }
        }

        public bool AllowScriptsInPattern
        {
            get { return _allowScriptsInPattern; }
            set
            {
                _allowScriptsInPattern = value;
                OnPropertyChanged(nameof(AllowScriptsInPattern));
            }
        }

        public bool AllowPublicScriptsInPattern
        {
            get { return _allowPublicScriptsInPattern; }
            set
            {
                _allowPublicScriptsInPattern = value;
                OnPropertyChanged(nameof(AllowPublicScriptsInPattern));
            }
        }

        public bool AllowLearning
        {
            get { return _allowLearning; }
            set
            {
                _allowLearning = value;
                OnPropertyChanged(nameof(AllowLearning));
            }
        }

        public bool AllowRemembering
        {
            get { return _allowRemembering; }
            set
            {
                _allowRemembering = value;
                OnPropertyChanged(nameof(AllowRemembering));
            }
        }

        public bool AllowScripting
        {
            get { return _allowScripting; }
            set
            {
                _allowScripting = value;
                OnPropertyChanged(nameof(AllowScripting));
            }
        }

        public bool AllowInteractionStorage
        {
            get { return _allowInteractionStorage; }
            set
            {
                _allowInteractionStorage = value;
                OnPropertyChanged(nameof(AllowInteractionStorage));
            }
        }

        public bool AutoUserCreation
        {
            get { return _autoUserCreation; }
            set
            {
                _autoUserCreation = value;
                OnPropertyChanged(nameof(AutoUserCreation));
            }
        }

        public bool StoreVocabulary
        {
            get { return _storeVocabulary; }
            set
            {
                _storeVocabulary = value;
                OnPropertyChanged(nameof(StoreVocabulary));
            }
        }

        public bool StoreExamples
        {
            get { return _storeExamples; }
            set
            {
                _storeExamples = value;
                OnPropertyChanged(nameof(StoreExamples));
            }
        }

        public bool StorePatternExamples
        {
            get { return _storePatternExamples; }
            set
            {
                _storePatternExamples = value;
                OnPropertyChanged(nameof(StorePatternExamples));
            }
        }

        /// <summary>
        /// Assigning null removes the parent; since HasParent is derived from this property, it
        /// changes with it.
        /// </summary>
        public SimlBot ParentBot
        {
            get { return _parentBot; }
            set
            {
                _parentBot = value;
                OnPropertyChanged(nameof(ParentBot));
            }
        }

        /// <summary>
        /// Computed on each read with no backing field, and no change notification is raised under
        /// the name HasParent, so a listener must watch ParentBot to observe it change.
        /// </summary>
        public bool HasParent => ParentBot != null;

        /// <summary>
        /// Like the other UseParent switches, this flag is stored whether or not ParentBot is set,
        /// and the constructor defaults it to true.
        /// </summary>
        public bool UseParentFilters
        {
            get { return _useParentFilters; }
            set
            {
                _useParentFilters = value;
                OnPropertyChanged(nameof(UseParentFilters));
            }
        }

        public bool UseParentSplitters
        {
            get { return _useParentSplitters; }
            set
            {
                _useParentSplitters = value;
                OnPropertyChanged(nameof(UseParentSplitters));
            }
        }

        public bool UseParentMaps
        {
            get { return _useParentMaps; }
            set
            {
                _useParentMaps = value;
                OnPropertyChanged(nameof(UseParentMaps));
            }
        }

        public bool UseParentRegex
        {
            get { return _useParentRegex; }
            set
            {
                _useParentRegex = value;
                OnPropertyChanged(nameof(UseParentRegex));
            }
        }

        public bool UseParentSets
        {
            get { return _useParentSets; }
            set
            {
                _useParentSets = value;
                OnPropertyChanged(nameof(UseParentSets));
            }
        }

        public bool UseParentRandoms
        {
            get { return _useParentRandoms; }
            set
            {
                _useParentRandoms = value;
                OnPropertyChanged(nameof(UseParentRandoms));
            }
        }

        public bool UseParentPhrases
        {
            get { return _useParentPhrases; }
            set
            {
                _useParentPhrases = value;
                OnPropertyChanged(nameof(UseParentPhrases));
            }
        }

        /// <summary>
        /// No range check is made, so zero or a negative value is stored as given; the constructor
        /// default is 10.
        /// </summary>
        public int UserHistoryLimit
        {
            get { return _userHistoryLimit; }
            set
            {
                _userHistoryLimit = value;
                OnPropertyChanged(nameof(UserHistoryLimit));
            }
        }

        /// <summary>
        /// Stored as given with no lower bound; the default int.MaxValue applies no cap, and the
        /// same holds for the Set, Map, Filter, Splitter and Regex limits below.
        /// </summary>
        public int ModelLimit
        {
            get { return _modelLimit; }
            set
            {
                _modelLimit = value;
                OnPropertyChanged(nameof(ModelLimit));
            }
        }

        public int SetLimit
        {
            get { return _setLimit; }
            set
            {
                _setLimit = value;
                OnPropertyChanged(nameof(SetLimit));
            }
        }

        public int MapLimit
        {
            get { return _mapLimit; }
            set
            {
                _mapLimit = value;
                OnPropertyChanged(nameof(MapLimit));
            }
        }

        public int FilterLimit
        {
            get { return _filterLimit; }
            set
            {
                _filterLimit = value;
                OnPropertyChanged(nameof(FilterLimit));
            }
        }

        public int SplitterLimit
        {
            get { return _splitterLimit; }
            set
            {
                _splitterLimit = value;
                OnPropertyChanged(nameof(SplitterLimit));
            }
        }

        public int RegexLimit
        {
            get { return _regexLimit; }
            set
            {
                _regexLimit = value;
                OnPropertyChanged(nameof(RegexLimit));
            }
        }

        /// <summary>
        /// IsIdle on a bot user compares the time elapsed since that user's last interaction
        /// against this span, so with the 31-day default a user counts as idle only after more than
        /// 31 days without interaction.
        /// </summary>
        public TimeSpan MaxUserIdleTime
        {
            get { return _maxUserIdleTime; }
            set
            {
                _maxUserIdleTime = value;
                OnPropertyChanged(nameof(MaxUserIdleTime));
            }
        }

        public TimeSpan MaxBotIdleTime
        {
            get { return _maxBotIdleTime; }
            set
            {
                _maxBotIdleTime = value;
                OnPropertyChanged(nameof(MaxBotIdleTime));
            }
        }

        /// <summary>
        /// Any TimeSpan is accepted, including zero or a negative one, since the setter does not
        /// check it; the default is 5 seconds.
        /// </summary>
        public TimeSpan BotTimeout
        {
            get { return _botTimeout; }
            set
            {
                _botTimeout = value;
                OnPropertyChanged(nameof(BotTimeout));
            }
        }

        /// <summary>
        /// The setter accepts null, and the constructor default is Encoding.UTF8.
        /// </summary>
        public Encoding Encoding
        {
            get { return _encoding; }
            set
            {
                _encoding = value;
                OnPropertyChanged(nameof(Encoding));
            }
        }
    }
}
