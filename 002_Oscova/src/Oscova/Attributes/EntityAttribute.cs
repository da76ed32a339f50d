using System;

namespace Melrono.Bot.Oscova.Attributes
{
    /// <summary>
    /// Specifies the entity matching the given query parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EntityAttribute : Attribute
    {
        private readonly string _type;

        /// <summary>
        /// Initializes a new <see cref="EntityAttribute"/>
        /// </summary>
        /// <param name="type">The entity type.</param>
        public EntityAttribute(string type)
        {
            // Every leading '@' is removed, so "@x" and "x" give the same type. A null type throws
            // here.
            _type = type.TrimStart('@');
        }

        /// <summary>
        /// Gets the entity type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string Type => _type;
    }
}
