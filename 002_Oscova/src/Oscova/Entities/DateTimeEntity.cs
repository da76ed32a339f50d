namespace Melrono.Bot.Oscova.Entities
{
    using System;
    using Attributes;
    using Interfaces;
    using Utilities;

    /// <summary>
    /// This class represents a date and time information found in user's message.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class DateTimeEntity : IEntity
    {
        private readonly string _dateTimeString;
        private readonly DateTime _dateTime;
        private string _type;
        private readonly string _originalValue;
        private readonly int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeEntity"/> class.
        /// </summary>
        public DateTimeEntity(string value, int index, DateTime dateTime)
        {
            // Type starts as the system date-time type, but the setter can relabel it.
            Type = Sys.DateTime;
            // Value keeps the matched text as written. DateTimeString holds the formatted form.
            _originalValue = value;
            _index = index;

            _dateTime = dateTime;
            // The formatted string is computed once. DateTime cannot be changed, so the two never
            // differ.
            _dateTimeString = DateTimeUtility.GetDateTimeString(dateTime);
        }

        /// <summary>
        /// Gets the Value of the entity.
        /// </summary>
        [Resolution("dateTime")]
        public string DateTimeString => _dateTimeString;

        /// <summary>
        /// Gets the date time.
        /// </summary>
        public DateTime DateTime => _dateTime;

        /// <summary>
        /// Gets the type of the entity as labeled by the model.
        /// </summary>
        public string Type {
            // Only Type can change after construction. The other members are fixed.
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
        public override string ToString() => DateTimeString;
    }
}
