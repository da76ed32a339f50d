using System;
using System.Collections.Generic;
using System.Linq;
using Melrono.Utilities;
using Melrono.Bot.Siml.Extensions;

namespace Melrono.Bot.Siml.Graph
{
	/// <summary>
	/// This class represents a sentence or a sentence fragment in tokenized form.
	/// </summary>
	public sealed class QueryTree:Tree
	{
		#region Fields

		private readonly BotUser _mainUser;
		private string _inputSentence = null;
		private BotResponse _outputResponse = null;
		private int _afterPattern;
		private int _afterPrevious;
		private string _previous;
		private List<string> _inputMatchList = null;
		private List<string> _previousMatchList = null;
		private List<string> _conceptMatchList = null;
		private List<QueryTree> _innerRelatedQueries = null;
		private SearchSequence _searchSequence = null;
		private int _precision = 0;
		private Wildcard _wildcard;
		private MatchValue _matchValue = new MatchValue();

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor of query tree.
        /// </summary>
        public QueryTree(BotUser mainUser)
			: base()
		{
			// The lists, inner queries and search sequence start non-null, so callers can read
			// them without null checks.
			_mainUser=mainUser;
			InputSentence=String.Empty;
			OutputResponse=null;
			InputMatchList=new List<string>();
			PreviousMatchList=new List<string>();
			ConceptMatchList=new List<string>();
			_innerRelatedQueries=new List<QueryTree>();
			Previous=string.Empty;
		    _wildcard = new Wildcard();
		    SearchSequence = new SearchSequence();
		}

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// Gets the main user.
        /// </summary>
        public BotUser User{get{return _mainUser;}}
		/// <summary>
		/// Gets or sets the current input sentence.
		/// </summary>
		public string InputSentence { get { return _inputSentence; } set { _inputSentence = value; } }
		/// <summary>
		/// Gets or sets the output response.
		/// </summary>
		public BotResponse OutputResponse { get { return _outputResponse; } set { _outputResponse = value; } }
		/// <summary>
		/// To exclude last register-word from query that that contains <![CDATA[<star>]]>.
		/// </summary>
		public QueryTree RemoveLastToken()
		{
			// A single-token tree yields an empty tree for the same user. Otherwise the index is
			// counted back from the end of the inner queries: with 5 inner queries and 3 tokens it
			// is 5 - 2 = 3. There must be at least Count - 1 inner queries, or the index goes
			// negative and the lookup throws.
			if(Count==1) return new QueryTree(User);
			int i=_innerRelatedQueries.Count-(Count-1);
			return _innerRelatedQueries[i];
		}
		/// <summary>
		/// Gets or sets the input precision in 'SearchSequence'.
		/// </summary>
		public int AfterPattern
		{
			get{return _afterPattern;}
			set{_afterPattern=value;}
		}
		/// <summary>
		/// Gets or sets the previous precision in 'SearchSequence'.
		/// </summary>
		public int AfterPrevious
		{
			get{return _afterPrevious;}
			set{_afterPrevious=value;}
		}
		/// <summary>
		/// Gets or sets the previous sentence.
		/// </summary>
		public string Previous
		{
			get{return _previous;}
			internal set{_previous=value;}
		}
		/// <summary>
		/// Same arithmetic as RemoveLastToken with a chosen start: 6 inner queries, 4 tokens and
		/// start 1 give index 6 - 3 = 3.
		/// </summary>
		private QueryTree Slice(int start)
		{
			int i=_innerRelatedQueries.Count-(Count-start);
			return _innerRelatedQueries[i];
		}
		/// <summary>
		/// Regenerates keywords from the specified sentence.
		/// </summary>
		/// <param name="sentence">
		/// Sentence.
		/// </param>
		/// <returns>
		/// Represents keywords in the specified sentence.
		/// </returns>
		public QueryTree Regenerate(string sentence)
		{
			// The start is the number of leading words the sentence lacks. Current input "how are
			// you today" (4 words) and sentence "you today" (2 words) give Slice(2). A sentence
			// longer than the current input gives a negative start.
			int count=Utility.Text.GetWords(CurrentInputSentence).Length;
			int i=Utility.Text.GetWords(sentence).Length;
			return Slice(count-i);
		}
		/// <summary>
		/// Gets the current input sentence.
		/// </summary>
		public string CurrentInputSentence
		{
			get
			{
				string s=string.Empty;
				// Enumerating the queue does not dequeue. Only the leading run of pattern words
				// counts, and the first other token ends it. An empty tree gives an empty string.
				foreach(Token token in this) if(token.Type==TokenType.PatternWord) s+=token.Key+" "; else break;
				return s.TrimEnd();
			}
		}
		/// <summary>
		/// Gets how much input tokens are matched.
		/// </summary>
		public List<string> InputMatchList
		{
			get{return _inputMatchList;}
			private set{_inputMatchList=value;}
		}
		/// <summary>
		/// Gets how much previous tokens are matched.
		/// </summary>
		public List<string> PreviousMatchList
		{
			get{return _previousMatchList;}
			private set{_previousMatchList=value;}
		}
		/// <summary>
		/// Gets how much concept tokens are matched.
		/// </summary>
		public List<string> ConceptMatchList
		{
			get{return _conceptMatchList;}
			private set{_conceptMatchList=value;}
		}
		internal List<QueryTree> InnerRelatedQueries
        {
			get{return _innerRelatedQueries;}
			set{_innerRelatedQueries=value;}
        }
		internal QueryTree InnerClone
		{
			get
			{
				// Only the token queue is new. The match lists, inner queries, match value and
				// search sequence are the same objects as in the source, so changes made through
				// the clone show in the source. Precision, output response and the debug trace
				// list are not carried over.
				QueryTree tree=new QueryTree(User);
				tree.InputSentence=InputSentence;
				tree.AfterPattern=AfterPattern;
				tree.AfterPrevious=AfterPrevious;
				tree.InputMatchList=InputMatchList;
				tree.PreviousMatchList=PreviousMatchList;
				tree.ConceptMatchList=ConceptMatchList;
				tree._innerRelatedQueries=_innerRelatedQueries;
				tree._wildcard=_wildcard;
				tree._matchValue=_matchValue;
				tree.SearchSequence=SearchSequence;
				tree.Previous=Previous;
				// Tokens are enqueued in the source's queue order, and the source's tokens stay in
				// place.
				tree.AddRange(this);
				return tree;
			}
		}
		internal int Precision
		{
			get{ return _precision; }
			set{ _precision=value; }
		}
		internal MatchValue MatchValue
		{
			get{ return _matchValue; }
		}
		internal List<string> DebugTraceList { get; } = new List<string>();
		internal Wildcard Wildcard
		{
			get{ return _wildcard; }
			set{ _wildcard=value; }
		}
		#endregion

		#region Privates

		/// <summary>
		/// Gets or sets the user search sequence.
		/// </summary>
		public SearchSequence SearchSequence
		{
			get{return _searchSequence;}
			set{_searchSequence=value;}
		}

		/// <summary>
		/// Updates the precision.
		/// </summary>
		internal void UpdatePrecision()
        {
        	// Adds to the current value rather than resetting it, so a second call counts the same
        	// tokens again.
        	foreach(var token in this)
            {
            	if(!token.IsPrecision()) continue;
            	Precision++;
            }
        }
        #endregion

        #endregion
    }
}
