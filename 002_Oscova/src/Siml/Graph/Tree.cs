using System;
using System.Collections.Generic;


namespace Melrono.Bot.Siml.Graph
{
    /// <summary>
    /// This class represents a broken fragment of query tree and provides functions for traversing the query tree.
    /// </summary>
    /// <remarks>
    /// Not thread safe.
    /// </remarks>
    public class Tree : Queue<Token>
    {
		#region Fields
		/// <summary>
		/// Filled once in the static constructor, only read afterward, and shared by all trees.
		/// </summary>
		private static readonly Dictionary<TokenType,MatchState> _match;

		#endregion

		#region Constructors

		static Tree()
		{
			// Only these three token types map to a state; State reports None for any other type.
			_match=new Dictionary<TokenType,MatchState>(4);
			_match.Add(TokenType.PatternWord, MatchState.UserInput);
			_match.Add(TokenType.PreviousWord, MatchState.Previous);
			_match.Add(TokenType.ConceptWord, MatchState.Concept);
		}

		#endregion

        #region Properties

        /// <summary>
		/// This property gets a reference to the current state of the matching mechanism in the query tree being traversed.
		/// </summary>
		public MatchState State
		{
			get
			{
				// Reads the front token, so on an empty tree this throws just as Token does.
				if(!_match.TryGetValue(Token.Type,out MatchState state)) return MatchState.None;
				return state;
			}
		}
        /// <summary>
        /// This property gets a reference to the last token that's queued in the query tree being traversed.
        /// </summary>
        public Token Token
        {
        	// Front of the queue, the next token to be dequeued. Queue.Peek throws
        	// InvalidOperationException when the queue is empty, so check IsParsed first.
        	get{return Peek();}
        }
		/// <summary>
		/// Returns a value indicating whether this tree is processed entirely.
		/// </summary>
		public bool IsParsed
		{
			get{return this.Count==0;}
		}
        #endregion

        #region Methods

        /// <summary>
        /// Adds a token to this tree.
        /// </summary>
        public void Add(Token token)
		{
			Enqueue(token);
		}
		/// <summary>
		/// Adds a list of tokens to this tree.
		/// </summary>
		public void AddRange(IEnumerable<Token> tokenList)
		{
			foreach(var token in tokenList) Enqueue(token);
		}


        #endregion

    }
}
