namespace Melrono.Bot.Oscova.Entities
{
    using Attributes;
    using Interfaces;

    /// <summary>
    /// This class represents a integer number information found in user's message.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class IntegerEntity : IEntity
    {
        private string _type;
        private readonly string _originalValue;
        /// <summary>
        /// The resolved number must fit in Int32. The constructor takes an int, so any range check
        /// happens before this point.
        /// </summary>
        private readonly int _integer;
        private readonly int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerEntity"/> class.
        /// </summary>
        public IntegerEntity(string value, int index, int integer)
        {
            // Value keeps the text as written and integer holds the parsed number. For example,
            // Value "twelve" with integer 12 makes ToString return "12".
            Type = Sys.Integer;
            _originalValue = value;
            _index = index;
            _integer = integer;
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
        /// Gets the value of the entity.
        /// </summary>
        [Resolution("integer")]
        public int Integer => _integer;

        /// <summary>
        /// Gets the index of the entity in the original text.
        /// </summary>
        public int Index => _index;

        /// <inheritdoc />
        public override string ToString() => Integer.ToString();
    }
}
