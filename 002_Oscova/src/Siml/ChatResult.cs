/*
 * Holds the outcome of one ChatRequest. Responses accumulate in a list, and BotMessage, Type,
 * Label and LastResponse are all recomputed from that list on every read. The constructor takes
 * the user, bot and selected node from the request and keeps the request itself for timeout
 * logging, read time, suggestions and the contract. Type reports Empty whenever the joined message
 * is empty, whatever value was stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melrono.EmotionML;
using Melrono.Bot.Siml.Collections;
using Melrono.Bot.Siml.Classes.Deprecated;
using Melrono.Bot.Siml.Graph;
using Melrono.Bot.Siml.Performance;
using Melrono.Bot.Siml.Serialization;
using Melrono.Utilities;

namespace Melrono.Bot.Siml
{
    public class ChatResult
    {
        private string _label;
        private readonly SimlBot _bot;
        private readonly ChatRequest _request;
        private ResultType _resultType;
        private readonly List<StackFrame> _stack;
        private readonly BotUser _botUser;
        private List<BotResponse> _responses;
        private bool _success;
        private string _hint;
        private SpeedStats _stats;
        private Emotion _botEmotion;
        private Emotion _userEmotion;
        private TraversedNode _traversedNode;
        private double _precision;
        private DataCollection _data;

        public List<StackFrame> Stack { get { return _stack; } }
        /// <summary>
        /// Frames are added only when the bot configuration allows stacking; otherwise the call
        /// does nothing.
        /// </summary>
        internal void PushStack(BotResponse response)
        {
            if (_bot.Configuration.AllowStacking)
                Stack.Add(new StackFrame(response));
        }
        public BotUser User
        {
            get { return _botUser; }
        }
        internal ChatResult(ChatRequest request)
        {
            _botUser = request.User;
            TraversedNode = request.SelectedNode;
            Responses = new List<BotResponse>();
            Hint = string.Empty;
            _stack = new List<StackFrame>();
            _bot = request.Bot;
            Stats = new SpeedStats();
            Type = ResultType.Normal;
            _request = request;
            Success = false;
            Data = new DataCollection();
        }
        /// <summary>
        /// Appends a response built from the bot, logs a warning naming the user message, and marks
        /// the result as timed out.
        /// </summary>
        internal void MakeTimeoutResult()
        {
            Responses.Add(BotResponse.CreateFromOutputMessage(_bot));
            SimlBot.Logger.Log(Melrono.Log.LogLevel.Warning, string.Format("Timeout for '{0}'", _request.UserMessage));
            Type = ResultType.Timedout;
        }
        internal void MakeEmptyResult()
        {
            Responses.Add(BotResponse.CreateEmpty(_bot));
            Type = ResultType.Empty;
        }
        /// <summary>
        /// Resolution order is the explicit label, then the last response's label when Success is
        /// true, then an empty string. Success is checked first, so LastResponse is never read on a
        /// failed result.
        /// </summary>
        public string Label
        {
            get
            {
                if (!string.IsNullOrEmpty(_label))
                    return _label;

                if (Success && LastResponse.HasLabel)
                    return LastResponse.Label;

                return string.Empty;
            }
            set { _label = value; }
        }
        public List<BotResponse> Responses
        {
            get { return _responses; }
            set { _responses = value; }
        }
        public ResultType Type
        {
            // An empty BotMessage forces Empty, so a Normal result with no output text still reads
            // as Empty.
            get { return string.IsNullOrEmpty(BotMessage) 
                ? ResultType.Empty
                : _resultType;}
            set { _resultType = value; }
        }
        public bool Success
        {
            get { return _success; }
            internal set { _success = value; }
        }
        internal List<string> OutputSentences
        {
            get
            {
                return Responses.Select(s => s.OutputMessage).ToList();
            }
        }
        public string Hint
        {
            get { return _hint; }
            set { _hint = value; }
        }
        public SpeedStats Stats
        {
            get { return _stats; }
            set { _stats = value; }
        }
        public string BotMessage
        {
            // Joins the outputs with single spaces; for example, "Hi." and "Bye." become "Hi.
            // Bye.".
            get { return string.Join(" ", OutputSentences); }
        }
        public BotResponse LastResponse
        {
            // Requires at least one response; an empty list throws.
            get { return Responses[Responses.Count - 1];}
        }
        public override string ToString()
        {
            return BotMessage;
        }
        public Emotion BotEmotion
        {
            get { return _botEmotion; }
            internal set { _botEmotion = value; }
        }
        public Emotion UserEmotion
        {
            get { return _userEmotion; }
            internal set { _userEmotion = value; }
        }
        public TraversedNode TraversedNode
        {
            get { return _traversedNode; }
            internal set { _traversedNode = value; }
        }
        public double ReadTime
        {
            get
            {
                // Recomputed from the user's settings on every read.
                return ReadTimeHelper.GetReadTime(_request.User.Settings);
            }
        }
        public double Precision
        {
            get { return _precision; }
            internal set { _precision = value; }
        }
        public Suggestion GetSuggestions()
        {
            return _bot.Examples.GetSuggestion(_request);
        }
        /// <summary>
        /// Builds a new snapshot on each read, so later changes to the result do not update earlier
        /// contracts.
        /// </summary>
        public ChatResultContract Contract
        {
            get
            {
                return new ChatResultContract
                {
                    BotMessage = this.BotMessage,
                    User = _request.User.ID,
                    Hint = this.Hint,
                    Precision = this.Precision,
                    Success = this.Success
                };
            }
        }
        public DataCollection Data
        {
            get { return _data; }
            set { _data = value; }
        }
    }
}
