/*
 * Marks a method with an attribute that carries one settable string ID.
 */
using System;

namespace Melrono.Bot.Oscova.Attributes
{
	[AttributeUsage(AttributeTargets.Method)]
	public class ActionAttribute : Attribute
	{
		private string _id;

		public string ID
		{
			get => _id;
			set => _id = value;
		}
	}
}
