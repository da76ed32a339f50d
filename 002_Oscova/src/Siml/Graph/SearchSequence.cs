using System.Collections.Generic;

namespace Melrono.Bot.Siml.Graph
{
	/// <summary>
	/// This class represents the results of searches and calculates their effects on sentences matching.
	/// </summary>
	/// <remarks>
	/// Not thread safe.
	/// </remarks>
	public class SearchSequence
	{
        #region Fields

        private MatchType _matchType;
        private readonly List<string> _searchList;
		private readonly List<string> _patternSequence;
        private readonly List<string> _previousSequence;
        private readonly List<string> _eventSequence;

        #endregion

        #region Constructors and Destructors
        internal SearchSequence()
		{
			_patternSequence=new List<string>();
			_previousSequence=new List<string>();
			_eventSequence=new List<string>();
			_searchList=new List<string>();
			// Keywords that come before any marker go to the pattern sequence.
			MatchType=MatchType.Normal;
		}

        #endregion

        #region Properties

        private MatchType MatchType
		{
			get{return _matchType;}
			set{_matchType=value;}
		}
        #region Public

        /// <summary>
        /// Gets the search list.
        /// </summary>
        public List<string> SearchList
        {
			get{return _searchList;}
        }

        /// <summary>
        /// Gets the pattern sequence.
        /// </summary>
        public List<string> PatternSequence
        {
        	get{ return _patternSequence; }
        }
		/// <summary>
		/// Gets the previous sequence.
		/// </summary>
		public List<string> PreviousSequence
        {
        	get{ return _previousSequence; }
        }
		/// <summary>
		/// Gets the event sequence.
		/// </summary>
		public List<string> EventSequence
        {
        	get{ return _eventSequence; }
        }
        #endregion

        #endregion
        #region Methods

        #region Public

        /// <summary>
        /// Adds a keyword to search list.
        /// </summary>
        public void Add(string keyword)
		{
			// Inserted at the front, so SearchList is in reverse order of the Add calls. Add("a"),
			// Add("<previous>"), Add("b") gives ["b", "<previous>", "a"]. Generate then puts "b"
			// in the pattern sequence and "a" in the previous one.
			SearchList.Insert(0, keyword);
		}
		/// <summary>
		/// Generates the search sequence from the match list.
		/// </summary>
		public void Generate()
		{
			// The sequences are not cleared, and the section set by the last marker carries over,
			// so a second call appends everything again.
			foreach(string s in SearchList) AddToSequence(s);
		}

        #endregion

        #region Privates

        /// <summary>
        /// Generates the search sequence from the specified keyword.
        /// </summary>
        void AddToSequence(string s)
        {
            // Markers must match exactly, case included. They switch the section and are not
            // recorded themselves.
            if(s=="<pattern>")
            {
            	MatchType=MatchType.Normal;
            	return;
            }
			if(s=="<previous>")
			{
				MatchType=MatchType.Parse;
				return;
			}
			// Keywords after this marker land in no sequence until another marker appears.
			if(s=="<condition>")
			{
				MatchType=MatchType.Evaluate;
				return;
			}
            if(s=="<event>")
            {
            	MatchType=MatchType.Event;
            	return;
            }
			if(MatchType==MatchType.Normal)
			{
				_patternSequence.Add(s);
				return;
			}
			if(MatchType==MatchType.Parse)
			{
				_previousSequence.Add(s);
				return;
			}
			if(MatchType==MatchType.Event)
			{
				_eventSequence.Add(s);
				return;
			}
        }
        #endregion

        #endregion
	}
}
