using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Melrono.Bot.Siml.Graph
{
	/// <summary>
	/// This class represents the tokenized decomposed response string.
	/// </summary>
	/// <remarks>
	/// Not thread safe.
	/// </remarks>
	public class ResponseTree:List<Token>
	{
		#region Fields
		private BotResponse _modelResponse;
		private XElement _patternElement;
		private string _patternId;
		private string _topicId;
		private XElement _eventElement;
		private string _eventId;
        #endregion

        #region Constructors

        /// <summary>
        /// The constructor of response tree.
        /// </summary>
        public ResponseTree()
			: base()
		{
		}
		/// <summary>
		/// The constructor of response tree with a queue of tokens.
		/// </summary>
		/// <param name="tokens">
		/// A queue of tokens as an enumerable type of tokens.
		/// </param>
		public ResponseTree(IEnumerable<Token> tokens)
			: this()
		{
			// Tokens are kept in the order the sequence yields them.
			AddRange(tokens);
		}
        #endregion

        #region Methods

        /// <summary>
        /// To exclude last queue from query.
        /// </summary>
        public ResponseTree RemoveLastToken()
		{
			// Takes off the front token, the one Token returns, so repeated calls walk the tokens
			// in order. On an empty tree it does nothing. Returns this same tree so calls can be
			// chained.
			if(Count>0)
				RemoveAt(0);
			return this;
		}

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// Gets the next token or Null token when there is no next token.
        /// </summary>
        public Token Token
        {
            get
			{
				// On an empty tree this is the default value of Token rather than an exception.
				// Check IsParsed when that default can't be told apart from a real token.
				return Count > 0 ? this[0] : default(Token);
            }
        }
		/// <summary>
		/// Returns a value indicating whether there are no next token.
		/// </summary>
		public bool IsParsed
		{
			get{return this.Count==0;}
		}
		/// <summary>
		/// Gets or sets the model response.
		/// </summary>
		public BotResponse ModelResponse
		{
			get
			{
				return _modelResponse;
			}
			set
			{
				_modelResponse = value;
			}
		}
		/// <summary>
		/// Gets or sets the pattern element.
		/// </summary>
		public XElement PatternElement
		{
			get
			{
				return _patternElement;
			}
			set
			{
				_patternElement = value;
			}
		}
		/// <summary>
		/// Gets or sets the pattern id.
		/// </summary>
		internal string PatternId
		{
			get
			{
				return _patternId;
			}
			set
			{
				_patternId = value;
			}
		}
		/// <summary>
		/// Gets or sets the topic id.
		/// </summary>
		internal string TopicId
		{
			get
			{
				return _topicId;
			}
			set
			{
				_topicId = value;
			}
		}
		/// <summary>
		/// Gets or sets the event element.
		/// </summary>
		public XElement EventElement
		{
			get
			{
				return _eventElement;
			}
			set
			{
				_eventElement = value;
			}
		}
		/// <summary>
		/// Gets or sets the event id.
		/// </summary>
		internal string EventId
        {
        	get
        	{
        		return _eventId;
        	}
        	set
        	{
        		_eventId=value;
        	}
        }
		/// <summary>
		/// Returns a value indicating whether a token with the specified token type exists contained in this response tree.
		/// </summary>
		public bool ContainsTokenOfType(TokenType tokenType)
		{
			// Scans every token on each call.
			return this.Any(x => x.Type==tokenType);
		}
        #endregion

        #endregion
    }
}
