namespace Melrono.Bot.Oscova.Entities
{
    using Interfaces;

    /// <summary>
    /// Represents Entity in Route.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class Entity : IEntity
    {
        private string _reference;
        private string _value;
        private string _type;
        private int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="Entity"/> class.
        /// </summary>
        public Entity(string entityType)
        {
            Type = entityType;
            // Every constructor chains to this one, so an entity starts with Index -1 until a
            // caller sets a real position. -1 means the entity was not found in the original text.
            Index = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Entity"/> class.
        /// </summary>
        public Entity(string type, string value):this(type)
        {
            Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Entity"/> class.
        /// </summary>
        public Entity(string type, string value, string referenceValue) : this(type, value)
        {
            // The chained constructor runs first, so Type, Index and Value are already set when
            // Reference is assigned.
            Reference = referenceValue;
        }

        /// <summary>
        /// The value of the Entity found in it's source.
        /// </summary>
        public string Reference {
            get => _reference;
            set => _reference = value;
        }

        /// <summary>
        /// The value of the entity. Differs from <see cref="Reference" /> if the value could not be obtained from the source.
        /// </summary>
        /// <remarks><c>value</c> is actually a real value of the <c>Reference</c>. For example: if entity's <c>Reference</c> is <c>slightly</c> then <c>value</c> will be <c>0.7</c>.</remarks>
        public string Value {
            get => _value;
            set => _value = value;
        }

        /// <summary>
        /// Gets the type of the entity as labeled by the model.
        /// </summary>
        public string Type {
            get => _type;
            set => _type = value;
        }

        /// <summary>
        /// Gets the index of the entity in the original text. -1 if it is not found in the original text.
        /// </summary>
        public int Index {
            get => _index;
            set => _index = value;
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            // Reference is used only when it has text. A null or empty Reference falls back to
            // Value, so new Entity("t", "0.7") prints "0.7".
            return string.IsNullOrEmpty(Reference) ? Value : Reference;
        }
    }
}
