namespace Melrono.Bot.Oscova.Entities
{
    using Attributes;
    using Interfaces;

    /// <summary>
    /// This class represents a language information found in user's message.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class LanguageEntity : IEntity
    {
        /// <summary>
        /// Unlike the other fields, the resolved language is mutable through a public setter.
        /// </summary>
        private string _language;
        private string _type;
        private readonly string _originalValue;
        private readonly int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageEntity"/> class.
        /// </summary>
        public LanguageEntity(string value, int index, string language)
        {
            Type = Sys.Language;
            _originalValue = value;
            _index = index;
            // Assigned through the public setter. Language can be changed after construction, and
            // ToString always returns its current value, which is null if null was passed.
            Language = language;
        }

        /// <summary>
        /// Gets the language.
        /// </summary>
        [Resolution("language")]
        public string Language {
            get => _language;
            set => _language = value;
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
        public override string ToString() => Language;
    }
}
