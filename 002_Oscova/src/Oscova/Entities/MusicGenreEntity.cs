namespace Melrono.Bot.Oscova.Entities
{
    using Attributes;
    using Interfaces;

    /// <summary>
    /// This class represents a music genre found in user's message.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class MusicGenreEntity : IEntity
    {
        /// <summary>
        /// The resolved genre is mutable through a public setter, while the matched text and index
        /// are not.
        /// </summary>
        private string _genre;
        private string _type;
        private readonly string _originalValue;
        private readonly int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="MusicGenreEntity"/> class.
        /// </summary>
        public MusicGenreEntity(string value, int index, string genre)
        {
            Type = Sys.MusicGenre;
            _originalValue = value;
            _index = index;
            // Assigned through the public setter. Genre can be changed later, and ToString always
            // returns its current value, which is null if null was passed.
            Genre = genre;
        }

        /// <summary>
        /// Gets the genre.
        /// </summary>
        [Resolution("genre")]
        public string Genre {
            get => _genre;
            set => _genre = value;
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
        public override string ToString() => Genre;
    }
}
