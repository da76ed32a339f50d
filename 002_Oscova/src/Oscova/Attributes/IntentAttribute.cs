using System;

namespace Melrono.Bot.Oscova.Attributes
{
	/// <summary>
	/// Specifies the intent
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class IntentAttribute : Attribute
	{
		private string _name;
		private double _minScore;

		/// <summary>
		/// Initializes a new instance of IntentAttribute
		/// </summary>
		public IntentAttribute()
		{
			// Name starts as an empty string rather than null, and MinScore starts at zero, until
			// they are set in the attribute usage.
			Name = string.Empty;
			MinScore = 0;
		}

		/// <summary>
		/// Gets or sets the name of the intention.
		/// </summary>
		public string Name
		{
			get => _name; 
			set => _name = value;
		}

		/// <summary>
		/// Gets or sets the minimum score needed to be considered the same intention.
		/// </summary>
		public double MinScore
		{
			get => _minScore; 
			set => _minScore = value;
		}
	}
}
