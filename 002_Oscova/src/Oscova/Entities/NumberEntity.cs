namespace Melrono.Bot.Oscova.Entities
{
    using System;
    using Attributes;
    using Interfaces;

    /// <summary>
    /// This class represents a number found in user's message.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class NumberEntity : IEntity
    {
        private readonly IFormatProvider _formatProvider;
        /// <summary>
        /// Stored as a double, so fractional values are kept, but decimal fractions such as 0.1 are
        /// held only approximately.
        /// </summary>
        private readonly double _number;
        private string _type;
        private readonly string _originalValue;
        private readonly int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumberEntity"/> class.
        /// </summary>
        public NumberEntity(string value, int index, double number, IFormatProvider formatProvider)
        {
            Type = Sys.Number;
            _originalValue = value;
            _index = index;
            // The provider affects only ToString. A null provider formats with the current
            // culture. For example, 1234.5 prints "1234.5" with the invariant culture and "1234,5"
            // with de-DE.
            _formatProvider = formatProvider;
            _number = number;
        }

        /// <summary>
        /// Gets the format provider.
        /// </summary>
        public IFormatProvider FormatProvider => _formatProvider;

        /// <summary>
        /// Gets the value of the entity.
        /// </summary>
        [Resolution("number")]
        public double Number => _number;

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
        public override string ToString() => Number.ToString(FormatProvider);
    }
}
