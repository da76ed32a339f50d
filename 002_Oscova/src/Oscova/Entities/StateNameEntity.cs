namespace Melrono.Bot.Oscova.Entities
{
    using Attributes;
    using Interfaces;

    /// <summary>
    /// This class represents a state name information found in user's message.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class StateNameEntity : IEntity
    {
        private readonly string _stateName;
        private string _type;
        private readonly string _originalValue;
        /// <summary>
        /// Only Type is settable here. The other three fields are fixed at construction.
        /// </summary>
        private readonly int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="StateNameEntity"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <param name="index">The index.</param>
        /// <param name="stateName">State name.</param>
        public StateNameEntity(string type, string value, int index, string stateName)
        {
            Type = type;
            _originalValue = value;
            _index = index;

            // stateName is kept apart from value, so State may differ from the matched text.
            // ToString returns State, which is null when no state name was passed, even if Value
            // has text.
            _stateName = stateName;
        }

        /// <summary>
        /// Gets the state name.
        /// </summary>
        [Resolution("state")]
        public string State => _stateName;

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
        public override string ToString() => State;
    }
}
