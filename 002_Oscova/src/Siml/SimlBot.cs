using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Melrono.Bot.Siml.Collections;
using Melrono.Bot.Siml.Events;
using Melrono.Bot.Siml.Graph;
using Melrono.Bot.Siml.Helper;
using Melrono.Bot.Siml.Interfaces;
using Melrono.Bot.Siml.Parsers;
using Melrono.Bot.Siml.Performance;
using Melrono.Bot.Siml.Search;
using Melrono.Bot.Common;
using Melrono.Bot.Common.Collections;
using Melrono.Bot.Common.Interfaces;
using Melrono.EmotionML;
using Melrono.Log;
using Melrono.Utilities;
using Melrono.Utilities.Extensions;
using Melrono.VA;
using Melrono.VA.Interaction;
using Melrono.VA.Interfaces;
using Melrono.VA.Timing;

namespace Melrono.Bot.Siml
{
    #region SimlBot

    /// <inheritdoc cref="IBotWithSettings{BotUser}" />
    /// <summary>
    /// Oscova SIML Bot.
    /// </summary>
    public sealed class SimlBot : IBotWithSettings<BotUser>
    {
        #region Private Fields

        private CultureInfo cachedCulture;
        private Emotion cachedEmotion;

        #endregion

        private static SimlBot instance;

        #region Static members

        /// <summary>
        /// Use method to Activate Aimlessbot with a license key.
        /// </summary>
        /// <param name="licenseType">Specify the license type such as "indie". (CASES MATTERS)</param>
        /// <param name="licensee">For who the license was issued to.</param>
        /// <param name="licenseKey">Specify the license key for this version. (or run the client with "-v" switch, its for only current version)</param>
        /// <exception cref="InvalidOperationException">
        /// Could not validate the license key.
        /// or
        /// The license is expired.
        /// </exception>
        public static void Activate(string licenseType, string licensee, string licenseKey)
        {
            // The license manager is static, so activation applies to every SimlBot in the
            // process.
            InternalInstance.Activate(licenseType, licensee, licenseKey);
        }

        /// <summary>
        /// Gets the type of the license: You can also use "trial" if you didn't activate your license.
        /// </summary>
        /// <value>
        /// The type of the license: You can also use "trial" if you didn't activate your license.
        /// </value>
        public static string LicenseType => InternalInstance.LicenseType.ToString();

        /// <summary>
        ///  Returns the current version of the API.
        /// </summary>
        public static string Version => typeof(SimlBot).GetTypeInfo().Assembly.GetName().Version.ToString();

        /// <summary>
        /// Shared by all bots; the constructor forwards each interpreter's logs here.
        /// </summary>
        static readonly Logger logger = new Logger();

        /// <summary>
        /// Gets or sets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static SimlBot Instance
        {
            // Created with a default configuration on first read. Setting null makes the next read
            // create a fresh bot.
            get
            {
                if (instance == null) instance = new SimlBot();
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Assigned once in the static constructor, before any instance or static member is used.
        /// </summary>
        static readonly LicenseManager InternalInstance;
        /// <summary>
        /// Release deletes these nodes instead of clearing GraphMaster when the bot has a parent.
        /// </summary>
        internal List<GraphNode> RootGraphNodes => _rootGraphNodes;

        private readonly List<GraphNode> _rootGraphNodes;

        private readonly VocabularyCollection _vocabulary;

        internal TimeSpan IdleTimeout => Configuration.MaxBotIdleTime;

        /// <summary>
        /// All of the required configuration options to fine tune your bot.
        /// </summary>
        public BotConfiguration Configuration { get; }

        /// <summary>
        /// Vocabulary is the collection of vocabulary texts which can be used in search sequences such as vocab=""vocabulary_name""
        /// </summary>
        public VocabularyCollection Vocabulary => _vocabulary;

        /// <summary>
        /// Gets the parent SimlBot, if current SimlBot instance includes a Parent (as specifiend in <see cref="Configuration"/>). Otherwise, it returns null.
        /// </summary>
        public SimlBot Parent => Configuration.ParentBot;
        /// <summary>
        /// Gets a value indicating whether this SimlBot instance has parent.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this SimlBot instance has parent; otherwise, <c>false</c>.
        /// </value>
        public bool HasParent => Configuration.HasParent;

        /// <summary>
        /// Gets or sets the emotion ML document.
        /// </summary>
        /// <value>
        /// The emotion ML document.
        /// </value>
        public EmotionMLDocument EmotionMLDocument { get; internal set; }

        /// <summary>
        /// This property returns the emotion state of your bot as float value.
        /// </summary>
        /// <value>
        /// The emotion as.
        /// </value>
        public Emotion Emotion
        {
            get
            {
                // Once an emotion is cached, later changes to the Emotion setting are not seen
                // until the setter replaces the cache. Assigning null makes the next read resolve
                // it again.
                if (cachedEmotion != null) return cachedEmotion;
                // The null results below are not cached, so each read tries again.
                if (EmotionMLDocument == null || !Settings.Contains(SettingNames.Emotion)) return null;

                var emotion = Settings[SettingNames.Emotion];

                if (!EmotionMLDocument.ContainsEmotion(emotion.Value)) return null;
                cachedEmotion = EmotionMLDocument.GetEmotionById(emotion.Value);

                return cachedEmotion;
            }
            set => cachedEmotion = value;
        }

        /// <summary>
        /// Examples of user and bot message pairs. These will be used to configure sample sentences.
        /// </summary>
        public ExampleCollection Examples { get; }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        public static Logger Logger => logger;

        /// <summary>
        /// Gets the main user.
        /// </summary>
        public BotUser MainUser { get; }

        /// <summary>
        /// Adapters will allow you to use custom ""action"" names in your SIML documents. Add your custom actions to this collection to make SIML engine call those functions.
        /// </summary>
        public ISimlAdapterCollection<IAdapter> Adapters => Interpreter.Adapters;

        /// <summary>
        /// Gets the default user settings.
        /// </summary>
        public UserSettings DefaultUserSettings { get; }
        /// <summary>
        /// Gets the settings.
        /// </summary>
        public BotSettings Settings { get; }

        /// <summary>
        /// Gets the maps.
        /// </summary>
        public MapCollection Maps { get; }
        /// <summary>
        /// Gets the filters.
        /// </summary>
        public FilterCollection Filters { get; }
        /// <summary>
        /// Gets the script engines.
        /// </summary>
        public ScriptEngineCollection ScriptEngines { get; }
        /// <summary>
        /// Gets the timer.
        /// </summary>
        public ServiceTimer Timer { get; private set; }
        /// <summary>
        /// Gets the master id.
        /// </summary>
        internal ID MasterId { get; private set; }

        /// <summary>
        /// Gets or sets the tokenizers.
        /// </summary>
        /// <value>
        /// The tokenizers.
        /// </value>
        public TokenizerCollection Tokenizers { get; private set; }

        /// <summary>
        /// Gets the root of the directed graph that represents knowledge.
        /// </summary>
        public GraphNode GraphMaster { get; }

        /// <summary>
        /// Chat engine used for answering pattern paths.
        /// </summary>
        public ISearchEngine SearchEngine { get; set; }

        /// <summary>
        /// Gets the regular expressions.
        /// </summary>
        public RegexCollection RegularExpressions { get; }

        /// <summary>
        /// Sets allow you to extract meaning from a specified NL message.
        /// </summary>
        public SetCollection Sets { get; }

        /// <summary>
        /// Interactions that your Bot has with users. This feature allows our bot to look at its own past messages and respond accordingly.
        /// </summary>
        public InteractionCollection Interactions { get; }

        /// <summary>
        /// Gets the repeat manager. Manages repetitions for all sessions.
        /// </summary>
        public RepeatManager RepeatManager { get; }

        /// <summary>
        /// Gets the date time of our robot.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                // A Timezone setting that parses as a TimeSpan, such as "05:30", is used as the
                // UTC offset. A missing or unparsable value falls back to local machine time.
                if (Settings.TryGetValue(SettingNames.Timezone, out var timezone) && TimeSpan.TryParse(timezone, out var offset))
                {
                    return Utility.Date.GetDateFromUtcOffset(offset);
                }

                return DateTime.Now;
            }
        }
        /// <summary>
        /// Gets the current culture.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                try
                {
                    // The culture is built once from the Culture setting; later changes to that
                    // setting are not seen.
                    if (cachedCulture != null) return cachedCulture;

                    if (Settings.TryGetValue(SettingNames.Culture, out var cultureName))
                    {
                        cachedCulture = new CultureInfo(cultureName);
                        return cachedCulture;
                    }

                    return CultureInfo.CurrentCulture;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    return CultureInfo.CurrentCulture;
                }
            }
        }
        /// <summary>
        /// Gets the bot stats.
        /// </summary>
        public SimlBotStats Stats { get; }

        /// <summary>
        /// Get timeout for bot request
        /// </summary>
        public TimeSpan Timeout => Configuration.BotTimeout;
        /// <summary>
        /// Users of the SimlBot instance.
        /// </summary>
        public UsersCollection Users { get; }

        /// <summary>
        /// Gets the cache manager.
        /// </summary>
        public ICacheManager CacheManager => Configuration.CacheManager;
        /// <summary>
        /// Text Encoding
        /// </summary>
        public Encoding Encoding => Configuration.Encoding;

        /// <summary>
        /// Gets a value indicating whether this instance is idle.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is idle; otherwise, <c>false</c>.
        /// </value>
        public bool IsIdle => Stats.IdleTime > IdleTimeout;
        /// <summary>
        /// Bot's Id.
        /// </summary>
        public string ID => Configuration.BotId;

        /// <summary>
        /// Returns the interpreter of this SimlBot instance.
        /// </summary>
        public SimlClassicInterpreter Interpreter { get; }
        
        /// <summary>
        /// Creates a BotUser with a random ID.
        /// </summary>
        /// <returns></returns>
        public BotUser CreateUser()
        {
            return CreateUser(Guid.NewGuid().ToString());
        }
        /// <summary>
        /// Creates a BotUser. If User already exists, returns the BotUser.
        /// Method is Thread-Safe.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        public BotUser CreateUser(string userId)
        {
            // Locks the same object as GetChat, so user creation and chats are serialized. An
            // existing ID returns the stored user and raises no event.
            lock (this)
            {
                if (Users.Contains(userId)) return Users[userId];

                var botUser = new BotUser(this, userId);
                Users.Add(botUser);

                // Raised only for new users, while the lock is still held.
                UserCreated?.Invoke(this, new UserCreatedEventArgs(botUser));
                return botUser;
            }
        }
        /// <summary>
        /// You can add, remove or retrieve registered packages using package manager.
        /// </summary>
        public PackageManager PackageManager { get; private set; }

        /// <summary>
        /// Adds the siml.
        /// </summary>
        /// <param name="simlDocument">The siml document document.</param>
        public void AddSiml(XDocument simlDocument, BotUser user)
        {
            // Patterns go into this user's MiniGraph, which GetChat searches before GraphMaster
            // for that user only.
            AddSiml(simlDocument, user.MiniGraph);
        }

        /// <summary>
        /// Adds the siml.
        /// </summary>
        /// <param name="simlDocuments">The siml document document.</param>
        public void AddSiml(IEnumerable<XDocument> simlDocuments)
        {
            // The documents are merged into one sequenced document and parsed in a single pass.
            var sequencedDocument = HelperUtility.GetSequencedDocument(simlDocuments);
            AddSiml(sequencedDocument);
        }

        /// <summary>
        /// Adds the siml.
        /// </summary>
        /// <param name="simlString">The siml string.</param>
        public void AddSiml(string simlString)
        {
            // Malformed XML throws from XDocument.Parse before anything is added.
            AddSiml(XDocument.Parse(simlString));
        }

        /// <summary>
        /// Adds the siml.
        /// </summary>
        /// <param name="simlDocument">The siml document document.</param>
        public void AddSiml(XDocument simlDocument)
        {
            AddSiml(simlDocument, GraphMaster);
        }

        /// <summary>
        /// The target node decides which graph receives the patterns: GraphMaster or a user's
        /// MiniGraph. Parsers receive it and the bot through the context parameters.
        /// </summary>
        internal void AddSiml(XDocument xdocument, GraphNode target)
        {
            var context = new ParserContext();

            context.Parameters.Add(this);
            context.Parameters.Add(target);

            Interpreter.ParseDocument(xdocument, context);
        }

        /// <summary>
        /// Raises the specified event name.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        public void Raise(string eventName)
        {
            // Event requests skip the idle timestamp, the inputText setting, the interaction count
            // and user history in GetChat.
            var chatRequest = new ChatRequest(eventName, MessageType.Event, MainUser);
            Chat(chatRequest);
        }

        /// <summary>
        /// Raises the specified event name.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="user">The user.</param>
        public void Raise(string eventName, BotUser user)
        {
            var chatRequest = new ChatRequest(eventName, MessageType.Event, user);
            Chat(chatRequest);
        }

        /// <summary>
        /// Search for a response to the user's message.
        /// </summary>
        /// <param name="userMessage">Message from user</param>
        /// <returns>Returns the response.</returns>
        public ChatResult Chat(string userMessage)
        {
            var chatRequest = new ChatRequest(userMessage, MainUser);
            return Chat(chatRequest);
        }
        /// <summary>
        /// Chat with bot with a specific user.
        /// </summary>
        /// <param name="userMessage">User message.</param>
        /// <param name="botUser">The bot user.</param>
        /// <returns></returns>
        public ChatResult Chat(string userMessage, BotUser botUser)
        {
            var chatRequest = new ChatRequest(userMessage, botUser);
            return Chat(chatRequest);
        }
        /// <summary>
        /// Chats the specified chat request.
        /// </summary>
        /// <param name="chatRequest">The chat request.</param>
        /// <returns></returns>
        public ChatResult Chat(ChatRequest chatRequest)
        {
            return GetChat(chatRequest);
        }
        /// <summary>
        /// Search for a response to the user's message.
        /// </summary>
        /// <typeparam name="T">Type of Object to expect.</typeparam>
        /// <param name="userMessage">Message from user</param>
        /// <returns>Returns the response.</returns>
        public T Chat<T>(string userMessage)
        {
            var chatRequest = new ChatRequest(userMessage, MainUser);
            var chatResult = GetChat(chatRequest);

            // Always chats as MainUser; the result data is read back as T.
            return chatResult.Data.Get<T>();
        }

        internal ChatResult GetChat(ChatRequest request)
        {
            // One lock per bot, so requests from all users run one at a time.
            lock (this)
            {
                var user = request.User;
                var now = DateTime.Now;

                // Update the last interaction time
                user.LastInteractionTime = now;

                // Is it designed as an Interaction message?
                if (request.Type != MessageType.Event)
                {
                    // Set idle time
                    Stats.LastChatInput = DateTime.Now;

                    // Set input message
                    request.User.Settings[SettingNames.inputText].Value = request.UserMessage;
                }

                var performanceWatch = PerformanceWatch.Start();

                ChatResult chatResult = new ChatResult(request);

                // Store requests return success without searching. LastInteractionTime and the
                // inputText setting are already updated, but nothing is added to history or
                // Interactions.
                if (request.Store.IsTrue())
                {
                    chatResult.Success = true;
                    return chatResult;
                }

                // A null message returns an empty result and is not recorded in Interactions.
                if (request.UserMessage == null)
                {
                    chatResult.MakeEmptyResult();
                    return chatResult;
                }

                try
                {
                    List<float> interactionPrecisionList = new List<float>();

                    // Each query tree is searched in turn. The user's MiniGraph is tried first,
                    // then GraphMaster, then the parent's GraphMaster, and the first non-empty
                    // response wins.
                    foreach (QueryTree queryRoot in request.InputList) // For each Request, the bot tries to find a response...
                    {
                        var response = request.User.MiniGraph.Evaluate(request, queryRoot, new Wildcard());

                        if (response.IsEmpty)
                        {
                            response = GraphMaster.Evaluate(request, queryRoot, new Wildcard());
                        }

                        if (response.IsEmpty)
                        {
                            if (HasParent)
                            {
                                response = Parent.GraphMaster.Evaluate(request, queryRoot, new Wildcard());
                            }
                        }

                        if (!response.IsEmpty)
                        {
                            // The sequence and output fields set below go on a clone, not on the
                            // response object the graph returned.
                            response = response.Clone();

                            // Must run before the three sequences are read.
                            queryRoot.SearchSequence.Generate();

                            response.PatternSequence = string.Join(" ", queryRoot.SearchSequence.PatternSequence);
                            response.PreviousSequence = string.Join(" ", queryRoot.SearchSequence.PreviousSequence);
                            response.EventSequence = string.Join(" ", queryRoot.SearchSequence.EventSequence);

                            queryRoot.OutputResponse = response;

                            Context context = new Context(Interpreter, response, response.Element, request, chatResult, queryRoot);

                            var outputMessage = Interpreter.Process(context);

                            response.OutputMessage = outputMessage.Trim();

                            chatResult.Responses.Add(response);
                            chatResult.Success = true;

                            chatResult.PushStack(response);

                            queryRoot.DebugTraceList.Clear();

                            // For example, 3 matched keywords with precision 4 add 0.75.
                            interactionPrecisionList.Add((float)queryRoot.MatchValue.KeywordCount / queryRoot.Precision);
                        }
                    }

                    // Only non-event requests are counted and stored. Histories keep the newest
                    // entry first, up to UserHistoryLimit.
                    if (request.Type != MessageType.Event)
                    {
                        Stats.Interactions++;

                        request.User.ChatRequests.AddFirst(request, Configuration.UserHistoryLimit);

                        // User Vars last for one request only.
                        request.User.Vars.Clear();

                        // On failure, a timed-out operation gets a timeout result; otherwise the
                        // result is empty.
                        if (chatResult.Success)
                        {
                            RepeatManager.CheckRepetition(chatResult, request);

                            chatResult.Stats = request.SpeedStats;
                            chatResult.Stats.ProcessingTime = performanceWatch.TotalMilliseconds;

                            request.User.ChatResults.AddFirst(chatResult, Configuration.UserHistoryLimit);

                            request.User.UpdateHash(chatResult);

                            // Applies only if processing left the precision at zero. Success means
                            // at least one response was added, so the list is not empty; for
                            // example, 0.75 and 0.5 average to 0.625.
                            if (chatResult.Precision.IsZero()) chatResult.Precision = interactionPrecisionList.Sum() / interactionPrecisionList.Count;
                        }
                        else if (request.OperationWatch.HasTimedOut()) chatResult.MakeTimeoutResult();
                        else chatResult.MakeEmptyResult();
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed. The partly filled result still gets
                    // emotions, is recorded in Interactions and is returned.
                    Logger.Error(ex);
                }

                if (EmotionMLDocument != null)
                {
                    chatResult.BotEmotion = Emotion;
                    chatResult.UserEmotion = user.Emotion;
                }

                chatResult.Stack.Reverse();

                // A private concept response with a non-empty event sequence also becomes the
                // user's Topic. NeverMemorize only skips the user's ResponseReceived call.
                if (chatResult.Success && chatResult.LastResponse.IsShared())
                {
                    var eventArgs = new ResponseReceivedEventArgs(chatResult);

                    if (!request.NeverMemorize) request.User.OnResponseReceived(eventArgs);

                    if (!string.IsNullOrEmpty(chatResult.LastResponse.EventSequence)
                        && chatResult.LastResponse.ConceptType == ConceptType.Private)
                        request.User.Settings[SettingNames.Topic].Value = chatResult.LastResponse.Concept;
                }

                // Every request reaching this point is recorded, events and failed searches
                // included.
                var interaction = new InteractionItem
                {
                    BotMessage = chatResult.BotMessage,
                    UserMessage = request.UserMessage,
                    Precision = chatResult.Precision
                };

                Interactions.Add(interaction);

                // Reads the botname setting from the user's settings and falls back to the user
                // ID.
                if (!request.User.Settings.TryGetValue(SettingNames.botname, out var userName))
                {
                    userName = request.User.ID;
                }

                if (!Settings.TryGetValue(SettingNames.botname, out var botName))
                {
                    botName = ID;
                }

                // Log to console
                Logger.Info<SimlBot>($"[{botName}] {string.Format("{0} <= {1} <= {2}", userName, request.UserMessage, chatResult.BotMessage)}");

                return chatResult;
            }
        }

        /// <summary>
        /// Releases this SimlBot instance. Clears everything.
        /// </summary>
        public void Release()
        {
            // A bot with a parent deletes only its own root nodes. Users, Interactions, Vocabulary
            // and other users' settings are not cleared.
            if (Configuration.HasParent)
            {
                foreach (var root in RootGraphNodes)
                {
                    // Dispose root graph nodes.
                    root.Delete();
                }
            }
            else
            {
                // Clear all nodes
                GraphMaster.Children.Clear();
            }

            // Clear collections;

            Filters.Clear();
            Maps.Clear();
            Sets.Clear();
            RegularExpressions.Clear();
            Settings.Clear();

            MainUser.Settings.Clear();

            Configuration.CacheManager.Clear();
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when bot is learning (teaching) new words from user input and feedback.
        /// </summary>
        public event EventHandler<LearningEventArgs> Learning;

        /// <summary>
        /// Occurs when bot wants to save new words to answer file.
        /// </summary>
        public event EventHandler<MemorizingEventArgs> Memorizing;

        /// <summary>
        /// Occurs when bot emotion changes.
        /// </summary>
        public event EventHandler<EmotionChangedEventArgs> EmotionChanged;

        /// <summary>
        /// Occurs when bot is suggesting something to current user or multiple users.
        /// </summary>
        public event EventHandler<SuggestingEventArgs> Suggesting;

        /// <summary>
        /// Occurs when a user is created.
        /// </summary>
        [Obsolete("Please use \"SimlBot.Users.UserAdded\" event instead.")]
        public event EventHandler<UserCreatedEventArgs> UserCreated;

        /// <summary>
        /// These raise the events synchronously on the calling thread; nothing happens when there
        /// is no subscriber.
        /// </summary>
        internal void OnLearning(LearningEventArgs args)
        {
            Learning?.Invoke(this, args);
        }

        internal void OnMemorizing(MemorizingEventArgs args)
        {
            Memorizing?.Invoke(this, args);
        }

        internal void OnEmotionChanged(EmotionChangedEventArgs args)
        {
            EmotionChanged?.Invoke(this, args);
        }

        internal void OnSuggesting(SuggestingEventArgs args)
        {
            Suggesting?.Invoke(this, args);
        }

        #endregion

        internal HashSet<string> FilterKeywords => _filterKeywords;

        internal HashSet<string> UsedMarkers { get; } = new HashSet<string>();

        #region protected fields

        private readonly HashSet<string> _filterKeywords;

        #endregion

        #region ctor

        static SimlBot()
        {
            // Runs once per process before the first use of SimlBot.
            InternalInstance = new LicenseManager("PRODUCT_ID", 2);
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new Aimlessbot.
        /// </summary>
        public SimlBot() : this(new BotConfiguration())
        {
        }

        /// <summary>
        /// Creates a new Aimlessbot.
        /// </summary>
        public SimlBot(BotConfiguration configuration)
        {
            // Case-insensitive, so "Hello" and "hello" count as one keyword.
            _filterKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            Configuration = configuration;
            cachedEmotion = null;

            // Start the Interpreter
            Interpreter = SimlClassicInterpreter.Create();

            //(for logs)
            Interpreter.Logger.LogReceived += (s, e) =>
            {
                // Interpreter logs are tagged "BotServer" and forwarded to the shared static
                // Logger.
                e.Log.Source = "BotServer";
                Logger.Log(e.Log);
            };

            // Set up the engine;
            SearchEngine = new SearchEngine();

            // Initialize collections
            _vocabulary = new VocabularyCollection(this);
            Examples = new ExampleCollection(this);
            // Must exist before MainUser is created below, since CreateUser looks up and adds to
            // Users. No UserCreated handler can be attached yet, so none fires for MainUser.
            Users = new UsersCollection();
            _rootGraphNodes = new List<GraphNode>();
            Settings = new BotSettings();
            DefaultUserSettings = new UserSettings();
            Maps = new MapCollection(this);
            Filters = new FilterCollection(this);
            RegularExpressions = new RegexCollection(this);
            Sets = new SetCollection(this);
            Interactions = new InteractionCollection(this);
            RepeatManager = new RepeatManager(this);

            PackageManager = new PackageManager(this);

            Stats = new SimlBotStats(this);

            // MainUser
            MainUser = CreateUser(configuration.MainUserId);

            ScriptEngines = new ScriptEngineCollection();

            // Graph master node
            GraphMaster = new GraphNode();

            // (Tokenizer)
            Tokenizers = new TokenizerCollection(this);
            // Service timer
            Timer = new ServiceTimer();

            // Set up the default actions
            Interpreter.Adapters.AddRange(new IAdapter[]
            {
                new IfAdapter(),
                new SelectAdapter(),
                new SignExpertAdapter(),
                new SignNoviceAdapter(),
                new UserAdapter(),
                new BotAdapter(),
                new ThinkAdapter(),
                new VoiceAdapter(),
                new UserTypeAdapter(),
                new UserLetterCountAdapter(),
                new UserWordCountAdapter(),
                new UserSentenceCountAdapter(),
                new RunCommandAdapter(),
                new CallAgentAdapter(),
                new InputAdapter(),
                new GridItemAdapter(),
                new EventAdapter(),
                new LoadFileAdapter(),
                new LoopAdapter(),
                new EmotionAdapter(),
                new LogAdapter(),
                new BreakAdapter(),
                new NextAdapter(),
                new ContinueAdapter(),
                new HasNextAdapter(),
                new HasPreviousAdapter(),
                new MeAdapter(),
                new JsFunctionAdapter(),
                new DateAdapter(),
                new TimeAdapter(),
                new RandomAdapter(),
                new RepeatAdapter(),
                new GotoAdapter(),
                new RespondOobAdapter(),
                new VarAdapter(),
                new GetAdapter(),
                new SetAdapter(),
                new MapAdapter(),
                new ResetAdapter(),
                new CountAdapter(),
                new EvalAdapter(),
                new MatchAdapter("match", tree => tree.InputMatchList),
                new MatchAdapter("previousmatch", tree => tree.PreviousMatchList),
                new MatchAdapter("conceptmatch", tree => tree.ConceptMatchList),
                new LearnAdapter("learn", false),
                new LearnAdapter("remember", true)
            });

            // Runs after Settings, Maps, RepeatManager and Filters are built, because these
            // parsers capture those instances and their methods.
            Interpreter.Parsers.AddRange(new ISimlParser[]
                {
                    new ConceptParser(),
                    new FilterParser(Filters),
                    new GridParser<BotUser>(this),
                    new ListParser<BotUser>(this),
                    new TokenizerParser(),
                    new FunctionAdapterParser(),
                    new FunctionConditionParser(),
                    new FunctionPredicateParser(),
                    new ScriptParser(ScriptEngines),
                    new PredicateParser(),
                    new PredicateConditionParser(),
                    new PredicateTypeParser(),
                    new EventParser(),
                    new ElementParser("bot", Settings.Load),
                    new ElementParser("map", Maps.Add),
                    new ElementParser("repeat", RepeatManager.AddRepeat),
                    new ElementParser(SimlTags.EmotionML, element => EmotionMLDocument?.Load(element))
                });

            // Master ID
            MasterId = new ID(this);

            // Without emotions, the EmotionML parser above skips loading through its null check,
            // and Emotion and the result emotions stay null.
            if (configuration.AllowEmotions)
            {
                EmotionMLDocument = new EmotionMLDocument();
            }

            // Set up default settings

            Settings.Add(SettingNames.botid, () => ID);

            // Passed as delegates, so botid and Brainsize are computed from the bot's state each
            // time.
            Settings.Add(SettingNames.Brainsize, () => Stats.ModelCount.ToString());

            Interpreter.UriHandlers.Add(new PackageUriHandler());
            Interpreter.UriHandlers.Add(new ResourceUriHandler());

            Sets.Add(new WordNetSet(this));
            Sets.Add(new MelronoSet(this));
            Sets.Add(new PackageSet());

            // Filter keywords
            foreach (var item in BotConfiguration.DefaultFilterWords)
            {
                FilterKeywords.Add(item);
            }

            // Without scripting, no script engine is registered.
            if (configuration.AllowScripting)
            {
                ScriptEngines.Add(new JsScriptEngine(this));
            }

            // Update mainuser id everytime we set it
            configuration.PropertyChanged += (s, e) =>
            {
                // Keeps MainUser's ID in step with later changes to MainUserId.
                if (e.PropertyName == nameof(configuration.MainUserId))
                    MainUser.ID = configuration.MainUserId;
            };
        }
        #endregion
    }
    #endregion
}
