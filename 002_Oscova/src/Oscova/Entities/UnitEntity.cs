namespace Melrono.Bot.Oscova.Entities
{
    using Attributes;
    using Interfaces;

    /// <summary>
    /// Represents a unit information found in user's message.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class UnitEntity : IEntity
    {
        /// <summary>
        /// Unlike the entity classes with readonly fields, every property here has a setter, so
        /// value, unit, type and index can all change after construction.
        /// </summary>
        private string _value;
        private string _unit;
        private string _type;
        private int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitEntity"/> class.
        /// </summary>
        public UnitEntity(string type, string value, int index, string unit)
        {
            Type = type;
            Value = value;
            Index = index;
            // ToString returns Unit, not Value, so a null unit gives a null string even when a
            // value was found.
            Unit = unit;
        }

        /// <summary>
        /// Gets the value of the entity.
        /// </summary>
        public string Value {
            get => _value;
            set => _value = value;
        }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        [Resolution("unit")]
        public string Unit {
            get => _unit;
            set => _unit = value;
        }

        /// <summary>
        /// Gets the type of the entity as labeled by the model.
        /// </summary>
        public string Type {
            get => _type;
            set => _type = value;
        }

        /// <summary>
        /// Gets or sets the index of the entity in the original text.
        /// </summary>
        public int Index { get => _index;
            set => _index = value;
        }

        /// <inheritdoc />
        public override string ToString() => Unit;
    }
}
