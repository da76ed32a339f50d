/*
 * Gathers the pieces matched by a wildcard into one string, alongside a wildcard type, a limit and
 * a count of the pieces added through Add.
 */
using System;
using System.Text;

namespace Melrono.Bot.Siml.Graph
{
	public class Wildcard
	{
		#region Fields
		readonly StringBuilder _stringBuilder;
		private WildcardType _type;
		private int _limit;
		private int _count;

		#endregion

		#region Constructors
		internal Wildcard()
		{
			_stringBuilder=new StringBuilder();
			Count=0;
			Type=WildcardType.None;
		}
		#endregion

		#region Properties
		public WildcardType Type
		{
			get{ return _type; }
			set{ _type=value; }
		}
		public int Limit
		{
			get{ return _limit; }
			set{ _limit=value; }
		}
		StringBuilder StringBuilder
		{
			get{ return _stringBuilder; }
		}
		public int Count
		{
			get{ return _count; }
			private set{ _count=value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Separates pieces with a single space and counts each one: adding "good" and then "day"
		/// gives "good day" with Count 2.
		/// </summary>
		public void Add(string value)
		{
			if(StringBuilder.Length>0) StringBuilder.Append(" ");
			StringBuilder.Append(value);
			Count++;
		}
		/// <summary>
		/// Unlike Add, this joins the text with no space and leaves Count unchanged.
		/// </summary>
		public void Append(string value)
		{
			StringBuilder.Append(value);
		}
		public int Length
		{
			get{return StringBuilder.Length;}
		}
		public override string ToString()
		{
			return StringBuilder.ToString();
		}
		#endregion
	}
}
