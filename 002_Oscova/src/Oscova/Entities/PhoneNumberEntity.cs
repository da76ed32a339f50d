namespace Melrono.Bot.Oscova.Entities
{
    using Attributes;
    using Interfaces;

    /// <summary>
    /// This class represents a phone number information found in user's message.
    /// </summary>
    /// <seealso cref="IEntity" />
    public sealed class PhoneNumberEntity : IEntity
    {
        private string _type;
        /// <summary>
        /// Value and Index are readonly and fixed at construction. Only Type can be changed
        /// afterwards.
        /// </summary>
        private readonly string _originalValue;
        private readonly int _index;

        /// <summary>
        /// Creates a new instance of <see cref="PhoneNumberEntity"/>.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <param name="index">The index.</param>
        public PhoneNumberEntity(string type, string value, int index)
        {
            Type = type;
            _originalValue = value;
            // The index is stored as given, with no range check, so -1 or a position outside the
            // text is kept. ToString returns Value unchanged.
            _index = index;
        }

        /// <summary>
        /// Gets the type of the entity as labeled by the model.
        /// </summary>
        public string Type {
            get => _type;
            set => _type = value;
        }

        /// <summary>
        /// Gets the value of the entity from the original text.
        /// </summary>
        public string Value => _originalValue;

        /// <summary>
        /// Gets the index of the entity in the original text.
        /// </summary>
        public int Index => _index;

        /// <inheritdoc />
        public override string ToString() => Value;
    }
}
