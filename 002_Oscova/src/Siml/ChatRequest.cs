/*
 * Builds the query trees that the SIML matcher searches for one incoming message. The constructor
 * registers delegate-backed settings on the user, filters and regex-normalizes the text, splits it
 * into sentences, and passes each denormalized sentence to CreateTree. Each tree is laid out as a
 * compatibility keyword, the pattern words, a that-marker, the previous-response words, a
 * topic-marker and the concept words, followed by a chain of shorter clones kept as related
 * constraints. OperationWatch must exist before CreateTree runs, because the constraint loop polls
 * it. Errors in either step are logged, not thrown, and a failed sentence simply contributes no
 * tree.
 */
using System.Collections.Generic;
using Melrono.Bot.Siml.Collections;
using Melrono.Bot.Siml.Graph;
using Melrono.Bot.Siml.Performance;
using Melrono.VA.Interaction;
using Melrono.Utilities;

namespace Melrono.Bot.Siml
{
    public class ChatRequest
    {
        /// <summary>
        /// Starts as the raw input, is replaced by filtered text for Normal messages, and is then
        /// replaced again by the regex-normalized form.
        /// </summary>
        private readonly string _normalizedMessage;
        private readonly MessageType _type;
        private readonly BotUser _botUser;
        private readonly SimlBot _bot;
        private readonly SpeedStats _speedStats;
        /// <summary>
        /// Created empty by the constructor; ChatResult picks it up through SelectedNode.
        /// </summary>
        private TraversedNode _traversedNode;
        private readonly List<QueryTree> _inputList;
        private ExampleResult _exampleResult;

        public ExampleResult ExampleResult
        {
            get { return _exampleResult;}
            internal set { _exampleResult = value;}
        }
        internal bool ShowProcessingDetails
        {
            get;
            set;
        }
        internal bool ShowDetails
        {
            get;
            set;
        }
        internal OperationWatch OperationWatch
        {
            get;
            set;
        }

        #region Properties
        /// <summary>
        /// Returns null instead of throwing when any step fails, so callers must skip null trees as
        /// the constructor does. Example for "hello there" with no history and no topic:
        /// [normal-compat, hello, there, that-marker, *, topic-marker, *].
        /// </summary>
        internal QueryTree CreateTree(MessageType type,string message)
        {
            var tree = new QueryTree(User);
            try
            {
                tree.InputSentence = message;
                // Only Normal and Event add a leading compatibility keyword; any other type starts
                // directly with the pattern words.
                switch (type)
                {
                    case MessageType.Normal:
                        tree.Add(Keyword.COMPATIBILITY_NORMAL);
                        break;

                    case MessageType.Event:
                        tree.Add(Keyword.COMPATIBILITY_EVENT);
                        break;
                }
                foreach (string word in Utility.Text.GetWords(message))
                {
                    var token = new Token { Type = TokenType.PatternWord, Key = word };
                    tree.Add(token);
                }

                // THAT Tag
                if (User.HasHistory)
                {
                    tree.Add(Keyword.DUMMY_THAT_REFERENCE);
                    // Records the index of the that-marker just added; in the "hello there"
                    // example that is 3.
                    tree.AfterPattern = tree.Count - 1;
                    // Check for the sentence that comes after lable usage
                    if (!string.IsNullOrEmpty(User.LastChatResult.Label))
                    {
                        // A label on the last result takes precedence over the last output text
                        // and is matched as a single PreviousWord token.
                        var token = new Token {Type = TokenType.PreviousWord, Key = User.LastChatResult.Label};
                        tree.Add(token);
                        tree.Previous = User.LastChatResult.Label;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(User.LastChatResult.LastResponse.OutputMessage))
                        {
                            string botPreviousMessage = User.LastChatResult.LastResponse.OutputMessage;
                            // The previous bot output goes through the same filters and tokenizer
                            // as user input, so only its final sentence is matched.
                            botPreviousMessage = Bot.Filters.Apply(botPreviousMessage);
                            var sentences = Bot.Tokenizers.Tokenize(botPreviousMessage);
                            // When tokenizing yields no sentence, a star wildcard stands in so the
                            // previous section is never empty.
                            if (sentences.Count == 0)
                            {
                                var token = new Token { Type = TokenType.PreviousWord, Key = Keyword.STAR };
                                tree.Add(token);
                            }
                            else
                            {
                                string last = sentences[sentences.Count - 1];
                                foreach (string word in Utility.Text.GetWords(last))
                                {
                                    var token = new Token {Type = TokenType.PreviousWord, Key = word};
                                    tree.Add(token);
                                }
                                tree.Previous = last;
                            }
                        }
                        else
                        {
                            var token = new Token { Type = TokenType.PreviousWord, Key = Keyword.STAR };
                            tree.Add(token);
                        }
                    }
                }
                else
                {
                    // With no history, the that-section is the marker followed by a single star.
                    tree.Add(Keyword.DUMMY_THAT_REFERENCE);
                    tree.AfterPattern = tree.Count - 1;

                    // Add Star
                        var token = new Token { Type = TokenType.PreviousWord, Key = Keyword.STAR };
                        tree.Add(token);
                }

                // TOPIC Tag
                tree.Add(Keyword.DUMMY_TOPIC_REFERENCE);
                // Index of the topic-marker; in the "hello there" example this is 5.
                tree.AfterPrevious = tree.Count - 1;
                // The topic setting wins over the concept of the last response, and a star is used
                // when neither is available.
                if (!string.IsNullOrEmpty(User.Settings[Keyword.TOPIC].Value))
                {
                    foreach (string word in Utility.Text.GetWords(User.Settings[Keyword.TOPIC].Value))
                    {
                        var token = new Token {Type = TokenType.ConceptWord, Key = word};
                        tree.Add(token);
                    }
                }
                else if(User.HasHistory && !string.IsNullOrEmpty(User.LastChatResult.LastResponse.Concept))
                {
                    foreach (string word in Utility.Text.GetWords(User.LastChatResult.LastResponse.Concept))
                    {
                        var token = new Token { Type = TokenType.ConceptWord, Key = word };
                        tree.Add(token);
                    }
                }
                else
                {
                    var token = new Token { Type = TokenType.ConceptWord, Key = Keyword.STAR };
                    tree.Add(token);
                }

                // Make Constrains
                QueryTree queue = tree.InnerClone;
                var list = new List<QueryTree>();
                while (queue.Count > 0)
                {
                    if (OperationWatch.HasTimedOut())
                    {
                        break;
                    }
                    QueryTree constraint = queue.InnerClone;
                    constraint.InnerRelatedQueries = list;
                    list.Add(constraint);
                    queue.Dequeue();
                }
                tree.InnerRelatedQueries = list;
                // Runs after InnerRelatedQueries is assigned, so precision is computed with the
                // constraint list present.
                tree.UpdatePrecision();
            }
            catch (System.Exception x)
            {
                SimlBot.Logger.Error(x);
                return null;
            }
            return tree;
        }
        public ChatRequest(string userMessage, BotUser botUser)
            : this(userMessage, MessageType.Normal, botUser)
        {

        }
        /// <summary>
        /// Exceptions are logged and swallowed, so a request can come back partly built with an
        /// empty InputList.
        /// </summary>
        internal ChatRequest(string inputMessage, MessageType type, BotUser botUser)
        {
            try
            {
                ExampleResult = null;
                // The values are lambdas over this request, so they are read at lookup time; Type,
                // ShowDetails and ShowProcessingDetails are reflected whenever the setting is
                // read.
                botUser.Settings.Add(Keyword.COMPATIBILITY_MESSAGE_TYPE, () => Type.ToString());
                botUser.Settings.Add(Keyword.COMPATIBILITY_SHOW_DETAILS, () => ShowDetails.ToString());
                botUser.Settings.Add(Keyword.COMPATIBILITY_SHOW_PROCESSING, () => ShowProcessingDetails.ToString());
                _speedStats = new SpeedStats();
                _traversedNode = new TraversedNode();
                _inputList = new List<QueryTree>();

                UserMessage = inputMessage;
                _type = type;
                _botUser = botUser;
                _bot = botUser.Bot;
                ShowDetails = false;
                _normalizedMessage = inputMessage;
                // Must be created before the tokenizing loop, because CreateTree calls HasTimedOut
                // on it.
                OperationWatch = new OperationWatch(Bot, this);

                // No filters between question and answer
                if (Type == MessageType.Event)
                {
                    ExceptFilters = true;
                }
                else if(Type == MessageType.Normal)
                {
                    // Reads _userMessage, which was assigned through UserMessage above, so this
                    // line must stay after that assignment.
                    _normalizedMessage = Bot.Filters.Apply(_userMessage);
                }

                // Use the Regex to match custom patterns
                var normalized = Bot.RegularExpressions.Normalize(NormalizedMessage);
                _normalizedMessage = normalized.NormalizedMessage;

                // Measure the time it took to split the input
                PerformanceWatch splitTime = PerformanceWatch.Start();

                // Split query string into sentences
                foreach (string sentence in Bot.Tokenizers.Tokenize(NormalizedMessage))
                {
                    // Puts back the text that the regex step replaced, so each tree is built from
                    // the sentence in its original wording.
                    string denormalizedSentence = Bot.RegularExpressions.Denormalize(normalized,sentence);
                    QueryTree tree = CreateTree(type,denormalizedSentence);
                    if (tree != null)
                        InputList.Add(tree);
                }

                // Covers both sentence splitting and building every tree, not splitting alone.
                _speedStats.SplittingTime = splitTime.TotalMilliseconds;
            }
            catch (System.Exception x)
            {
                SimlBot.Logger.Error(x);
            }
        }
        public string UserMessage
        {
            get { return _userMessage; }
            private set { _userMessage = value; }
        }
        internal string NormalizedMessage
        {
            get { return _normalizedMessage; }
        }
        public MessageType Type
        {
            get { return _type; }
        }
        public BotUser User
        {
            get { return _botUser; }
        }
        public SimlBot Bot
        {
            get { return _bot; }
        }
        internal QueryTree QueryTree
        {
            // Returns the tree for the last sentence; with an empty InputList the index is -1 and
            // List indexing throws.
            get { return InputList[InputList.Count - 1]; }
        }
        internal SpeedStats SpeedStats
        {
            get { return _speedStats; }
        }
        internal TraversedNode SelectedNode
        {
            get { return _traversedNode; }
            private set { _traversedNode = value; }
        }
        public List<QueryTree> InputList
        {
            get { return _inputList; }
        }
        private string _userMessage;
        internal bool ExceptFilters { get; set; }
        internal string Store { get; set; }
        internal bool NeverMemorize { get; set; }

        #endregion
    }

}
