namespace Melrono.Bot.Oscova.Entities
{
    using Attributes;
    using Interfaces;

    /// <summary>
    /// Represents Ordinal Entity.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class OrdinalEntity : IEntity
    {
        private string _type;
        private readonly string _originalValue;
        private readonly int _ordinal;
        /// <summary>
        /// Not readonly, because Index has a public setter here, unlike most entities in this
        /// namespace.
        /// </summary>
        private int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrdinalEntity"/> class.
        /// </summary>
        public OrdinalEntity(string value, int index, int ordinal)
        {
            Type = Sys.Ordinal;
            _originalValue = value;
            // Assigned through the setter. Index can be moved later, while Length always follows
            // Value. For example, "3rd" at Index 4 has Length 3 and covers characters 4 to 6.
            Index = index;
            _ordinal = ordinal;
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
        /// Gets the ordinal.
        /// </summary>
        [Resolution("ordinal")]
        public int Ordinal => _ordinal;

        /// <summary>
        /// Gets the index of the entity in the original text.
        /// </summary>
        public int Index {
            get => _index;
            // Moving Index does not change Value or Length. Length reads Value.Length on every
            // call, so Value must not be null.
            set => _index = value;
        }

        /// <summary>
        /// Gets the length in original text. This value permits the mapping between the entity and the text it was extracted from, by tracking the exact length of the extracted text.
        /// </summary>
        public int Length => Value.Length;

        /// <inheritdoc />
        public override string ToString() => Ordinal.ToString();
    }
}
