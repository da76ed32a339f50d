/*
 * Attribute for a property or field that stores the alternative strings passed to its constructor
 * and returns them unchanged through Alternatives.
 */
using System;

namespace Melrono.Bot.Oscova.Attributes
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class SynonymsAttribute : Attribute
	{
		private readonly string[] _alternatives;

		public SynonymsAttribute(params string[] stringList)
		{
			_alternatives = stringList;
		}

		public string[] Alternatives => _alternatives;
	}
}
