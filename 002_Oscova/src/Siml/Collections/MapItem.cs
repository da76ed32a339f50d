/*
 * Holds one map entry: Content is the text matched in a message, and Value is the text that
 * replaces it.
 */
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml.Collections
{
	public class MapItem : IMapItem
	{
		private string _content;
		private string _value;

		public MapItem(string content, string value)
		{
			Content = content;
			Value = value;
		}

		public string Content
		{
			get { return _content; }
			set { _content = value; }
		}

		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}
	}
}
