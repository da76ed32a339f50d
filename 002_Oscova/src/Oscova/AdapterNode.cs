/*
 * Bundles an XML element with the context and result it is evaluated against, plus a filter
 * context provider; clones share all four with the original.
 */
using Melrono.Bot.Common.Interfaces;
using System.Xml.Linq;

namespace Melrono.Bot.Oscova
{
	public class AdapterNode : ICoreSimlContext<AdapterNode>
	{

		private readonly Context context;
		private readonly Result result;
		private XElement element;

		public AdapterNode(XElement element, Context context, Result result)
		{
			this.Element = element;
			this.context = context;
			this.result = result;
			this.contextProvider = new FilterContextProvider();
		}

		internal FilterContextProvider contextProvider { get; private set; }
		public Context Context { get { return context; } }
		public Result Result { get { return result; } }
		public XElement Element { get { return element; } set { element = value; } }
		/// <summary>
		/// The initializer replaces the fresh provider the constructor made, so a clone shares one
		/// provider instance with its source.
		/// </summary>
		public AdapterNode Clone() { return new AdapterNode(this.Element, this.Context, this.Result) { contextProvider = this.contextProvider }; }
	}
}
