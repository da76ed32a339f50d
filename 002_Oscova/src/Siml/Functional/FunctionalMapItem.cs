/*
 * A map item that also marks itself IVolatile, so MapExtensions.ToElement leaves it out of
 * serialized maps. It keeps its own content and value fields, which the constructor fills with the
 * same values it passes to the base MapItem.
 */
using Melrono.Bot.Siml.Collections;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml.Functional
{
	/// <summary>
	/// This class performs single mapping.
	/// </summary>
	/// <remarks>
	/// Not thread safe.
	/// </remarks>
	public class FunctionalMapItem : MapItem, IMapItem, IVolatile
	{
		#region Fields

		string _content;
		string _value;
		#endregion

		#region Constructors and Destructors

		public FunctionalMapItem(string content, string value) : base(content, value)
		{
			Content=content;
			Value=value;
		}

		#endregion

		#region Methods
		public string Content
		{
			get{ return _content; }
			set{ _content=value; }
		}

		public string Value
		{
			get{ return _value; }
			set{ _value=value; }
		}
		#endregion
	}
}
