/*
 * Event data exposing a search query and a suggestion, both fixed at construction, plus a writable
 * Handled flag that an event handler can set.
 */
using System;
using Melrono.Bot.Siml.Collections;
using Melrono.Bot.Siml.Search;

namespace Melrono.Bot.Siml.Events
{
	public class SuggestingEventArgs:EventArgs
	{
		#region Fields
		readonly SearchQuery _searchQuery;
		readonly Suggestion _suggestion;
		/// <summary>
		/// Defaults to false; this class only stores it and never reads it.
		/// </summary>
		bool _handled;
		#endregion
		#region Constructors
		internal SuggestingEventArgs(SearchQuery searchQuery, Suggestion suggestion)
		{
			_searchQuery=searchQuery;
			_suggestion=suggestion;
		}
		#endregion
		#region Properties
		public SearchQuery SearchQuery
		{
			get{ return _searchQuery; }
		}
		public Suggestion Suggestion
		{
			get{ return _suggestion; }
		}
		public bool Handled
		{
			get{ return _handled; }
			set{ _handled=value; }
		}
		#endregion
	}
}
