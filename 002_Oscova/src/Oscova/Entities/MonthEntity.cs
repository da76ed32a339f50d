namespace Melrono.Bot.Oscova.Entities
{
    using System;
    using System.Globalization;
    using Attributes;
    using Interfaces;
    using Utilities;

    /// <summary>
    /// This class represents a month information found in user's message.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class MonthEntity : IEntity
    {
        private readonly string _month;
        private readonly string _date;
        private readonly DateTime _dateTime;
        private string _type;
        private readonly string _originalValue;
        private readonly int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="MonthEntity"/> class.
        /// </summary>
        public MonthEntity(string value, int index, string month)
        {
            Type = Sys.Month;
            _originalValue = value;
            _index = index;

            _month = month;
            // With pattern "MMMM" and invariant culture, ParseExact accepts only full English
            // month names such as "March". "Mar", other languages or null throw, so month must
            // already be normalized. Parts the pattern lacks take the parser's defaults.
            _dateTime = DateTime.ParseExact(month, "MMMM", CultureInfo.InvariantCulture);
            // Date is derived from the parsed DateTime, so Month, Date and DateTime all name the
            // same month.
            _date = DateTimeUtility.GetDateString(DateTime);
        }

        /// <summary>
        /// Gets the Value of the entity.
        /// </summary>
        [Resolution("month")]
        public string Month => _month;

        /// <summary>
        /// Gets the Value of the entity.
        /// </summary>
        [Resolution("date")]
        public string Date => _date;

        /// <summary>
        /// Gets the date time.
        /// </summary>
        public DateTime DateTime => _dateTime;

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
        public override string ToString() => Month;
    }
}
