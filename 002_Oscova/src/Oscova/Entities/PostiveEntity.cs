namespace Melrono.Bot.Oscova.Entities
{
    using Interfaces;

    /// <summary>
    /// Represents a positive statement found in message.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class PostiveEntity : IEntity
    {
        /// <summary>
        /// Type is the only mutable field. The matched text and index are fixed at construction.
        /// </summary>
        private string _type;
        private readonly string _originalValue;
        private readonly int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="PostiveEntity"/> class.
        /// </summary>
        public PostiveEntity(string value, int index)
        {
            // Default label, which the Type setter can replace. ToString returns the matched text
            // because a positive statement carries no resolved value.
            Type = Sys.Positive;
            _originalValue = value;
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
