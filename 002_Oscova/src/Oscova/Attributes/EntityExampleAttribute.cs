using System;

namespace Melrono.Bot.Oscova.Attributes
{
    /// <summary>
    /// Specifies example phrases that can be used to recognize entities of the type that this class represents.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EntityExampleAttribute : Attribute
    {
        private readonly string[] _examples;

        /// <summary>
        /// Initializes a new <see cref="EntityExampleAttribute"/>
        /// </summary>
        /// <param name="examples">The examples.</param>
        public EntityExampleAttribute(params string[] examples)
        {
            // With no arguments, params gives an empty array, not null. An explicit null is kept
            // as null, and the array is not copied.
            _examples = examples;
        }

        /// <summary>
        /// Gets the array of examples that can be used to recognize an entity of the type this class represents.
        /// </summary>
        public string[] Examples => _examples;
    }
}
