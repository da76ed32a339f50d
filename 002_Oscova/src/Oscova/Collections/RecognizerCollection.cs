using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Events;
using Melrono.Bot.Oscova.Extensions;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Internal;
using Melrono.Bot.Oscova.Recognizers;

namespace Melrono.Bot.Oscova.Collections
{
    /// <summary>
    /// Entity Recognzier Collection contains all the recognizers that the <see cref="OscovaBot"/> utilizes.
    /// </summary>
    public class RecognizerCollection : ICollection<IEntityRecognizer>
    {
        /// <summary>
        /// Every map keys entity type names ignoring case. _recognizers holds created instances,
        /// and _recognizerTypes holds registered types that are created on first use.
        /// </summary>
        private readonly Dictionary<string, IEntityRecognizer> _recognizers;
        private readonly Dictionary<string, Type> _recognizerTypes;
        private readonly Dictionary<string, HashSet<string>> _overridableEntities;
        private readonly Dictionary<string, CompositeEntityInfo> _compositeEntityInfo;

        private readonly OscovaBot _bot;

        private OscovaBot Bot => _bot;

        private IOverlapManager _overlapManager;
        private EventHandler<EntityRecognizedEventArgs> _entityRecognized;
        private EventHandler<EntitiesExtractedEventArgs> _entitiesExtracted;
        private EventHandler<CompositeEntityCreatedEventArgs> _compositeEntityCreated;

        internal RecognizerCollection(OscovaBot bot)
        {
            _bot = bot;

            // Replaceable through OverlapManager. ExtractEntities calls it on every pass, so it
            // must not be null.
            OverlapManager = new OverlapManager();
            _recognizers = new Dictionary<string, IEntityRecognizer>(StringComparer.OrdinalIgnoreCase);
            _recognizerTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            _overridableEntities = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            _compositeEntityInfo = new Dictionary<string, CompositeEntityInfo>(StringComparer.OrdinalIgnoreCase);
        }

        #region Recognzier Type

        /// <summary>
        /// Registers the type of entity recognizer. The type is lazily loaded.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entityType">Type of the entity.</param>
        public void RegisterType<T>(string entityType) where T : IEntityRecognizer
        {
            // Only the type is recorded here. Dictionary.Add throws on a second registration of
            // the same entity type, even one differing only in case. The instance is created on
            // first indexer access or by LoadAllTypes.
            _recognizerTypes.Add(entityType, typeof(T));
            OscovaBot.Logger.Trace<RecognizerCollection>(string.Format(R.Recognizer_1_2_Registered, typeof(T).Name, entityType));
        }

        /// <summary>
        /// Loads the type of entity recognizer. This is called automatically.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        public void LoadType(string entityType)
        {
            // Load and create the user variable recognizer.
            if (entityType.ToLower().StartsWith(R.Recognizer_User))
            {
                // User setting types are handled before registered types and need no registration.
                // All of them share one recognizer stored under the bare prefix. Each type adds
                // the text after the prefix and underscore, e.g. "name" for "sys.user_name". Bot
                // setting types below follow the same rule.
                var name = Melrono.Utilities.Utility.Text.TextAfter(entityType, $"{R.Recognizer_User}_");
                if (!Contains(R.Recognizer_User))
                {
                    Add(new UserSettingsRecognizer());
                }

                // If something other than a UserSettingsRecognizer holds the prefix key, the
                // variable name is not recorded.
                if (this[R.Recognizer_User] is UserSettingsRecognizer recognizer)
                {
                    recognizer.VariableNames.Add(name);
                }

                return;
            }

            // Load and create the bot variable recognizer.
            if (entityType.ToLower().StartsWith(R.Recognizer_Bot))
            {
                var name = Melrono.Utilities.Utility.Text.TextAfter(entityType, $"{R.Recognizer_Bot}_");
                if (!Contains(R.Recognizer_Bot))
                {
                    Add(new BotSettingsRecognizer());
                }

                if (this[R.Recognizer_Bot] is BotSettingsRecognizer recognizer)
                {
                    recognizer.VariableNames.Add(name);
                }

                return;
            }

            // Get the type.
            if (!_recognizerTypes.TryGetValue(entityType, out Type type))
            {
                // Unregistered types are ignored, and the indexer then returns null.
                return;
            }

            // Cannot overwite the existing type of recognizer.
            if (_recognizers.ContainsKey(entityType))
            {
                // Needed because Add throws on a duplicate; this makes repeated loading a no-op.
                return;
            }

            // Create the instance of the recognizer.
            foreach (var constructor in type.GetTypeInfo().DeclaredConstructors)
            {
                var parameters = constructor.GetParameters();

                // If the recognizer has a blank constructor.
                if (parameters.Length == 0)
                {
                    // The RegisterType constraint makes this cast succeed.
                    var recognizer = Activator.CreateInstance(type) as IEntityRecognizer;
                    // The instance is stored under its own EntityType. The indexer finds it only
                    // when that equals the registered name.
                    Add(recognizer);
                    return;
                }

                // If the recognizer has a single parameter and the type is OscovaBot.
                if (parameters.Length == 1 && parameters[0].ParameterType == typeof(OscovaBot))
                {
                    var recognizer = Activator.CreateInstance(type, Bot) as IEntityRecognizer;
                    Add(recognizer);
                    return;
                }
            }
        }

        /// <summary>
        /// Loads all the recognizer types. This is called automatically.
        /// </summary>
        internal void LoadAllTypes()
        {
            // Enumerating the keys here works because LoadType adds to _recognizers, never to
            // _recognizerTypes.
            foreach (var type in _recognizerTypes.Keys)
            {
                LoadType(type);
            }
        }

        /// <summary>
        /// Registers a composite entity recognizer. This is automatically called.
        /// </summary>
        /// <param name="typeName">Composite entity type name.</param>
        /// <param name="types">The entity types which makes up this composite entity.</param>
        /// <param name="wordDistance">The maximum gap between the entities, for this to be considered a composite entity.</param>
        internal void RegisterComposite(string typeName, IEnumerable<string> types, int wordDistance)
        {
            // A second composite with the same name, ignoring case, throws instead of replacing
            // the first.
            if (_compositeEntityInfo.ContainsKey(typeName))
            {
                throw new InvalidOperationException(string.Format(R.Duplicate_Composite_Entity, typeName));
            }

            OscovaBot.Logger.Trace<RecognizerCollection>(string.Format(R.CompositeEntityRecognizer_0_Registered, typeName));

            // Add the composite entity recognizer info.
            _compositeEntityInfo.Add(typeName, new CompositeEntityInfo(typeName, new List<string>(types), wordDistance));
        }

        /// <summary>
        /// Is the entity type a composite entity?
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <returns></returns>
        public bool IsCompositeType(string typeName)
        {
            return _compositeEntityInfo.ContainsKey(typeName);
        }

        /// <summary>
        /// Adds a source and target entity type which can overwite other entity if they were found in the same indexed location.
        /// </summary>
        /// <param name="sourceEntity">The source entity.</param>
        /// <param name="targetEntity">The target entity.</param>
        public void SetOverridable(string sourceEntity, string targetEntity)
        {
            // Overriding is one-way: A overriding B says nothing about B overriding A. Repeated
            // pairs are absorbed by the set.
            if (!_overridableEntities.ContainsKey(sourceEntity))
            {
                _overridableEntities.Add(sourceEntity, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            }

            _overridableEntities[sourceEntity].Add(targetEntity);
        }

        /// <summary>
        /// Removes the overriable between two entity.
        /// </summary>
        /// <param name="sourceEntity">The source entity.</param>
        /// <param name="targetEntity">The target entity.</param>
        /// <returns></returns>
        public bool RemoveOverriable(string sourceEntity, string targetEntity)
        {
            // Returns false when the source is unknown or the pair was never set. An emptied set
            // stays in the map.
            return _overridableEntities.ContainsKey(sourceEntity) && _overridableEntities[sourceEntity].Remove(targetEntity);
        }

        /// <summary>
        /// Determines whether the source entity can overwite the target entity.
        /// </summary>
        /// <param name="sourceEntity">The entity which is checking.</param>
        /// <param name="targetEntity">The entity which will be overwritten.</param>
        /// <returns></returns>
        public bool CanOverride(IEntity sourceEntity, IEntity targetEntity)
        {
            if (!_overridableEntities.ContainsKey(sourceEntity.Type))
            {
                return false;
            }

            return _overridableEntities[sourceEntity.Type].Contains(targetEntity.Type);
        }

        /// <summary>
        /// Gets the <see cref="IEntityRecognizer"/> with the specified entity type.
        /// </summary>
        /// <value>
        /// The <see cref="IEntityRecognizer"/>.
        /// </value>
        /// <param name="entityType">Name of the recognizer entity type.</param>
        /// <returns></returns>
        public IEntityRecognizer this[string entityType]
        {
            get
            {
                // A registered type is created on first access. Unknown types give null instead of
                // throwing.
                if (_recognizers.TryGetValue(entityType, out IEntityRecognizer recognizer))
                {
                    return recognizer;
                }

                if (_recognizerTypes.TryGetValue(entityType, out Type type))
                {
                    LoadType(entityType);
                    return _recognizers.TryGetValue(entityType, out recognizer) ? recognizer : null;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns an <see cref="T:System.Collections.Generic.IEnumerator`1"/>, that can be used to iterate through the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<IEntityRecognizer> GetEnumerator()
        {
            // Only created recognizers are enumerated, so ExtractEntities runs just those and
            // skips registered types not yet loaded.
            return _recognizers.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds the recognizer to the bot collection.
        /// </summary>
        /// <param name="recognizer">The recognizer.</param>
        public void Add(IEntityRecognizer recognizer)
        {
            // Keys ignore case, so "Date" and "date" count as duplicates.
            if (_recognizers.ContainsKey(recognizer.EntityType))
            {
                throw new InvalidOperationException(string.Format(R.Duplicate_Recognizer, nameof(recognizer), recognizer.EntityType));
            }

            _recognizers.Add(recognizer.EntityType, recognizer);
        }

        /// <summary>
        /// Removes all the recognizers from the collection.
        /// </summary>
        public void Clear()
        {
            // Clears registrations, composites and override rules as well as instances. The
            // overlap manager is kept.
            _recognizers.Clear();
            _compositeEntityInfo.Clear();
            _recognizerTypes.Clear();
            _overridableEntities.Clear();
        }

        /// <summary>
        /// Determines whether the collection contains a specific value.
        /// </summary>
        /// <param name="item">The recognizer.</param>
        /// <returns></returns>
        public bool Contains(IEntityRecognizer item)
        {
            return Contains(item.EntityType);
        }

        /// <summary>
        /// Determines whether the collection contains a specific value.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns></returns>
        public bool Contains(string entityType)
        {
            // Also true for registered types not yet created, while Count and enumeration cover
            // only instances.
            return _recognizers.ContainsKey(entityType) || _recognizerTypes.ContainsKey(entityType);
        }

        /// <summary>
        /// Copies all the recognizers to an array.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array where the items will be copied at.</param>
        public void CopyTo(IEntityRecognizer[] array, int arrayIndex)
        {
            _recognizers.Values.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the specified recognizer.
        /// </summary>
        /// <param name="item">The recognizer.</param>
        /// <returns></returns>
        public bool Remove(IEntityRecognizer item)
        {
            // Only the instance is removed. A registered type stays, and the indexer will create
            // it again.
            return _recognizers.Remove(item.EntityType);
        }

        /// <summary>
        /// Gets the number of recognizers in the collection.
        /// </summary>
        /// <value>
        /// The number of recognizers in the collection.
        /// </value>
        public int Count => _recognizers.Count;

        /// <summary>
        /// Gets a value indicating whether this collection is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly => false;


        #endregion

        /// <summary>
        /// Recognizes entities from the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public EntityCollection ExtractEntities(Request request)
        {
            var stopWatch = Stopwatch.StartNew();

            OscovaBot.Logger.Info<RecognizerCollection>(string.Format(R.Extracting_Entities_From_Request, request.Text));

            // Stores all entities which is recognized from the request.
            var entities = new EntityCollection();

            // Store entities which was found as per the order in which they were detected.
            var orderedEntities = new EntityCollection();

            // Iterate through each recognizer in the collection.
            foreach (var recognizer in this)
            {
                // Iterate through all entities which can be recognized by the iterated recognizer.
                foreach (var entity in recognizer.Parse(request))
                {
                    // Add the recognized entity into the collection.
                    OnEntityRecognized(entities, entity);
                    // Handlers run before the entity is added, so they see the collection without
                    // it.
                    entities.Add(entity);
                    orderedEntities.Add(entity);
                }
            }

            // Create an dictionary containing the composite entity blueprints.
            var compositeEntityInfo = new Dictionary<string, CompositeEntityInfo>(_compositeEntityInfo, StringComparer.OrdinalIgnoreCase);

            // Each pass looks for composites among everything found so far, including composites
            // from earlier passes, so one composite can be a child of another. Every composite
            // found drops out of the copy. The loop stops after a pass that finds none, and each
            // further pass removes at least one blueprint, so it ends.
            do
            {
                // Take a sorted copy of the entities found so far.
                orderedEntities = new EntityCollection(entities);
                orderedEntities.SortEntities();

                // This list keeps the track of which composite should be removed from the info blueprint when done iterating.
                var toBeRemoved = new HashSet<string>();

                // Create another copy of info dictionary lists to remove the item from.
                foreach (var key in compositeEntityInfo.Keys.ToList())
                {
                    // Get the entities of composite.
                    var info = compositeEntityInfo[key];
                    var children = info.Children;

                    // Cannot find composite entity without child entities.
                    if (children.Count == 0 || orderedEntities.Count == 0)
                    {
                        continue;
                    }

                    var compositeEntity = new CompositeEntity(key, request);
                    // lastChildIndex counts the children matched so far, which must appear in
                    // blueprint order. A mismatch never resets it.
                    var lastChildIndex = 0;

                    var lastStartIndex = 0;
                    var lastEndIndex = 0;

                    //  Iterate through all the top level entities. 
                    for (var i = 0; i < orderedEntities.Count; i++)
                    {
                        var childEntity = orderedEntities[i];

                        // If a child is already found then we need to check whether the distance is there.
                        if (lastChildIndex != 0)
                        {
                            // The Previous Index is ensured to be less or equal. If equal, It does not modifty 
                            // the composite entity matching criteria, so continue.

                            if (childEntity.Index <= lastStartIndex)
                            {
                                continue;
                            }

                            // EndIndex is taken as the previous child's last character. Example: a
                            // child ending at 9 and the next starting at 15 leave characters
                            // 10–14, a gap of 5. If that text holds more tokens than WordDistance,
                            // the candidate is skipped. Indexes must therefore refer to
                            // NormalizedText.
                            var compositeChildStartIndex = lastEndIndex + 1;
                            var childGap = childEntity.Index - compositeChildStartIndex;

                            if (childGap > 0)
                            {
                                var text = request.NormalizedText.Substring(compositeChildStartIndex, childGap);

                                if (Bot.Language.Tokenizer.Tokenize(text).Count > info.WordDistance)
                                {
                                    continue;
                                }
                            }
                        }

                        // Compare the entity type equals with composite child type.
                        if (children.Count > lastChildIndex && orderedEntities[i].Type.Equals(children[lastChildIndex], StringComparison.OrdinalIgnoreCase))
                        {
                            compositeEntity.Children.Add(childEntity);
                            if (lastChildIndex == children.Count - 1)
                            {
                                // The composite entity has been found.
                                toBeRemoved.Add(compositeEntity.Type);
                                entities.Add(compositeEntity);
                                OnCompositeEntityCreated(request, entities, compositeEntity);
                            }

                            lastChildIndex++;
                            lastStartIndex = childEntity.Index;
                            lastEndIndex = childEntity.EndIndex();
                        }
                    }
                }

                // Process composite entity overlapping.
                OverlapManager.Process(this, entities);

                if (toBeRemoved.Count == 0)
                {
                    break;
                }

                // Remove the blueprint and loop again.
                foreach (var item in toBeRemoved)
                {
                    compositeEntityInfo.Remove(item);
                }
            }
            while (true);

            // The final order is by position in the request, regardless of recognizer order.
            entities.SortEntities();

            OscovaBot.Logger.Info<RecognizerCollection>(string.Format(R.Found_Entities_From_Request, entities.Count));

            OnEntitiesExtracted(request, entities);

            // Measured after the EntitiesExtracted handlers, so their time is included.
            request.CategorizationProcessTime = stopWatch.Elapsed;
            return entities;
        }

        /// <summary>
        /// Gets or sets the overlap manager. This manager takes care of overlapping composite entities.
        /// </summary>
        /// <value>
        /// The overlap manager.
        /// </value>
        public IOverlapManager OverlapManager
        {
            get => _overlapManager;
            set => _overlapManager = value;
        }

        private void OnEntityRecognized(EntityCollection entities, IEntity entity)
        {
            var eventArgs = new EntityRecognizedEventArgs(entities, entity);
            _entityRecognized?.Invoke(this, eventArgs);
        }

        private void OnCompositeEntityCreated(Request request, EntityCollection entities, ICompositeEntity entity)
        {
            var eventArgs = new CompositeEntityCreatedEventArgs(request, entities, entity);
            _compositeEntityCreated?.Invoke(this, eventArgs);
        }

        private void OnEntitiesExtracted(Request request, EntityCollection entities)
        {
            var eventArgs = new EntitiesExtractedEventArgs(request, entities);
            _entitiesExtracted?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Event which is invoked when a new entity is recognized.
        /// </summary>
        public event EventHandler<EntityRecognizedEventArgs> EntityRecognized
        {
            // Handlers run synchronously on the thread calling ExtractEntities.
            add => _entityRecognized += value;
            remove => _entityRecognized -= value;
        }

        /// <summary>
        /// Event which is invoked when all the entities are recognized for a request.
        /// </summary>
        public event EventHandler<EntitiesExtractedEventArgs> EntitiesExtracted
        {
            add => _entitiesExtracted += value;
            remove => _entitiesExtracted -= value;
        }

        /// <summary>
        /// Event which is invoked when a composite entity is created.
        /// </summary>
        public event EventHandler<CompositeEntityCreatedEventArgs> CompositeEntityCreated
        {
            add => _compositeEntityCreated += value;
            remove => _compositeEntityCreated -= value;
        }
    }
}
