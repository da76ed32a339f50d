using System;
using System.Reflection;

namespace Melrono.Bot.Oscova.Attributes
{
    /// <summary>
    /// Specifies the contexts that is required by the Dialog this method represents to be active.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ContextAttribute : Attribute
    {
        private readonly string _name;

        /// <summary>
        /// Initializes a new <see cref="ContextAttribute"/>
        /// </summary>
        /// <param name="value">The value of the context.</param>
        /// <exception cref="ArgumentException">The value must be an enumeration type expression</exception>
        public ContextAttribute(object value)
        {
            // A null value throws NullReferenceException here. Only enum values pass the check.
            if (!value.GetType().GetTypeInfo().IsEnum)
                throw new ArgumentException("The value must be an enumeration type expression", nameof(value));

            // An enum member such as Color.Red is stored as its name, "Red", so it compares with
            // contexts given as strings.
            _name = value.ToString();
        }

        /// <summary>
        /// Initializes a new <see cref="ContextAttribute"/>
        /// </summary>
        /// <param name="name">The name of the context.</param>
        public ContextAttribute(string name)
        {
            // Unlike the enum overload, this stores the string as given, with no check.
            _name = name;
        }

        /// <summary>
        /// Gets the context name
        /// </summary>
        public string Name => _name;
    }
}
