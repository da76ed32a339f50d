using System;

namespace Melrono.Bot.Oscova.Attributes
{
	/// <summary>
	/// Specifies that the method is a fallback provider
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class FallbackAttribute : Attribute
	{
		/// <summary>
		/// Stays null unless set in the attribute usage.
		/// </summary>
		private string _context;

		/// <summary>
		/// Gets or sets the context which the fallback method is only applicable within.
		/// </summary>
		public string Context
		{
			get => _context; 
			set => _context = value;
		}
	}
}
