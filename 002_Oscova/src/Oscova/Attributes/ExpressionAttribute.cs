using System;

namespace Melrono.Bot.Oscova.Attributes
{
	/// <summary>
	/// Specifies the pattern the Dialog should match in order to be executed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class ExpressionAttribute : Attribute
	{
		private string _value;

		private string _name;

		private readonly string[] _entities;

		/// <summary>
		/// Passes an empty entity list, so TemplateEntities is non-null on this path.
		/// </summary>
		public ExpressionAttribute(string expression)
		: this(expression, new string[] { })
		{
		}

		public ExpressionAttribute(string expression, params string[] entityTypes)
		{
			this._entities = entityTypes;

			this.Value = expression;
			this.Name = string.Empty;

			// A null or empty expression becomes an empty string, so Value is non-null after
			// construction. Later use of the setter can still assign null.
			if (string.IsNullOrEmpty(this.Value))
				this.Value = string.Empty;
		}

		public ExpressionAttribute() : this(null)
		{
		}

		/// <summary>
		/// Value of the expression.
		/// </summary>
		public string Value
		{
			get => _value; 
			set => _value = value;
		}

		/// <summary>
		/// Gets or sets the name of the expression.
		/// </summary>
		public string Name
		{
			get => _name; 
			set => _name = value;
		}

		/// <summary>
		/// Gets a list of entities used in this template
		/// </summary>
		public string[] TemplateEntities => _entities;
	}
}
