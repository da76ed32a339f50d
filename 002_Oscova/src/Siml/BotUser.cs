using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Melrono.Bot.Common;
using Melrono.Bot.Common.Interfaces;
using Melrono.Bot.Siml.Events;
using Melrono.Bot.Siml.Graph;
using Melrono.EmotionML;
using Melrono.VA;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Per-user state: history (newest first), settings, variables, emotion and the element ids of
    /// responses already given.
    /// </summary>
    public class BotUser : IBotUserWithSettings
    {
        /// <summary>
        /// Element ids of all responses received by the user.
        /// </summary>
        private readonly HashSet<int> _hashedResponseStore;

        /// <summary>
        /// Local emotion field.
        /// </summary>
        private Emotion _emotion;

        /// <summary>
        /// Requests made by the user, latest first.
        /// </summary>
        internal readonly LinkedList<ChatRequest> ChatRequests;

        /// <summary>
        /// Results received by the user, latest first.
        /// </summary>
        internal readonly LinkedList<ChatResult> ChatResults;

        /// <summary>
        /// The defaults are loaded first. Then id, ismain and lastconcept are added as delegates,
        /// so each read returns the current ID, main-user check and history rather than values from
        /// construction time.
        /// </summary>
        internal BotUser(SimlBot bot, string id)
        {
            ID = id;
            Bot = bot;
            ChatResults = new LinkedList<ChatResult>();
            ChatRequests = new LinkedList<ChatRequest>();
            Settings = new UserSettings();
            Settings.Load(bot.DefaultUserSettings);
            // Local time, like IdleTime, so creating the user counts as the first interaction.
            LastInteractionTime = DateTime.Now;
            MiniGraph = new GraphNode();
            Vars = new VarSettings();
            _hashedResponseStore = new HashSet<int>();
            Settings.Add("id", new Func<string>(GetUserId));
            Settings.Add("ismain", new Func<string>(GetIsMain));
            Settings.Add("lastconcept", new Func<string>(GetLastConcept));
        }

        #region Properties

        /// <summary>
        /// Id of the user.
        /// </summary>
        public string ID { get; internal set; }

        /// <summary>
        /// True if this user is the main user of the SimlBot. False otherwise.
        /// </summary>
        public bool IsMain => ID == Bot.MainUser.ID;

        /// <summary>
        /// A dictionary of the local global variables.
        /// </summary>
        public VarSettings Vars { get; }

        /// <summary>
        /// Date of the user's last message.
        /// </summary>
        public DateTime LastInteractionTime { get; internal set; }

        /// <summary>
        /// True if maximum idle time passed since last LastInteractionTime, otherwise false.
        /// </summary>
        public bool IsIdle => IdleTime > Bot.Configuration.MaxUserIdleTime;

        /// <summary>
        /// Time passed since last interaction.
        /// </summary>
        public TimeSpan IdleTime => DateTime.Now.Subtract(LastInteractionTime);

        /// <summary>
        ///     Bot that created the user.
        /// </summary>
        public SimlBot Bot { get; }

        /// <summary>
        /// True if this user has chat history, otherwise false.
        /// </summary>
        public bool HasHistory => ChatResults.Count > 0;

        /// <summary>
        /// Returns the chat history as enumerable.
        /// </summary>
        public IEnumerable<ChatResult> Results => ChatResults;

        /// <summary>
        /// Returns the requests made by this user.
        /// </summary>
        public IEnumerable<ChatRequest> Requests => ChatRequests;

        /// <summary>
        /// The last registered emotion of the user as <see cref="Emotion"/>.
        /// If none is set, it is looked up from the "emotion" user setting.
        /// </summary>
        public Emotion Emotion
        {
            // The looked-up emotion is cached in _emotion, so later changes to the "emotion"
            // setting have no effect until the setter is called. An id the document does not know
            // leaves null, and the lookup runs again on the next read.
            get
            {
                if (_emotion != null)
                {
                    return _emotion;
                }

                if (Settings.Contains(XmlSchemaString.EMOTION))
                {
                    var emotionValue = Settings[XmlSchemaString.EMOTION];
                    if (Bot.EmotionMLDocument.ContainsEmotion(emotionValue.Value))
                    {
                        _emotion = Bot.EmotionMLDocument.GetEmotionById(emotionValue.Value);
                        return _emotion;
                    }
                    return _emotion;
                }
                return _emotion;
            }

            set
            {
                _emotion = value;
            }
        }

        /// <summary>
        ///     The last chat result of the user, or null if there is none.
        /// </summary>
        public ChatResult LastChatResult => ChatResults.Count == 0 ? null : ChatResults.First.Value;

        /// <summary>
        ///     The last chat request of the user, or null if there is none.
        /// </summary>
        public ChatRequest LastChatRequest => ChatRequests.Count == 0 ? null : ChatRequests.First.Value;

        /// <summary>
        ///     Returns the user variables.
        /// </summary>
        public UserSettings Settings { get; }

        /// <summary>
        /// A micro-model that stores mostly volatile knowledge as patterns. Complements the SimlBot's permanent knowledge-base.
        /// </summary>
        public GraphNode MiniGraph { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// A set, so repeated ids are stored once. Responses made without a cached element all have
        /// ElementId 0 and share one entry.
        /// </summary>
        internal void UpdateHash(ChatResult result)
        {
            foreach (var response in result.Responses)
            {
                _hashedResponseStore.Add(response.ElementId);
            }
        }

        internal bool ContainsResponseHash(int elementId)
        {
            return _hashedResponseStore.Contains(elementId);
        }

        private string GetUserId()
        {
            return ID;
        }

        private string GetIsMain()
        {
            return IsMain.ToString();
        }

        private string GetLastConcept()
        {
            // LastChatResult is null without history, so check first.
            if (!HasHistory)
            {
                return string.Empty;
            }
            return LastChatResult.LastResponse.Concept;
        }

        #endregion

        #region EventHandling

        #region EmotionChanged

        public event EventHandler<EmotionChangedEventArgs> EmotionChanged;

        internal void OnEmotionChanged(EmotionChangedEventArgs e)
        {
            // Copy the delegate to a local so a handler removed on another thread between the
            // check and the call cannot cause a null invoke.
            var handler = EmotionChanged;
            handler?.Invoke(this, e);
        }

        #endregion

        #region ResponseReceived

        public event EventHandler<ResponseReceivedEventArgs> ResponseReceived;

        internal void OnResponseReceived(ResponseReceivedEventArgs e)
        {
            var handler = ResponseReceived;
            handler?.Invoke(this, e);
        }

        #endregion

        #endregion
    }
}
