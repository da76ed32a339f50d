using System;

namespace Melrono.Bot.Oscova.Attributes
{
	/// <summary>
	/// Specifies that the entity found with the certain name should be used for the decoration parameter.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class Resolution : Attribute
	{
		private readonly string _name;

		/// <summary>
		/// Initializes a new <see cref="Resolution"/>
		/// </summary>
		public Resolution()
		{
			// The parameterless form gives an empty name, never null.
			_name = string.Empty;
		}

		/// <summary>
		/// Initializes a new <see cref="Resolution"/>
		/// </summary>
		/// <param name="name">The name.</param>
		public Resolution(string name)
		{
			// The name is stored as given and may be null.
			_name = name;
		}

		/// <summary>
		/// Gets the name of the entity to be found and used.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public string Name => _name;
	}
}
