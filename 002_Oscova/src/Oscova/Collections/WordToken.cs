namespace Melrono.Bot.Oscova.Collections
{
    /// <summary>
    /// An object that represents a single token
    /// </summary>
    public class WordToken
    {
        private string _stem;
        private string _value;
        private int _index;

        /// <summary>
        /// A single shared instance whose properties can be set, so a change made through Empty is
        /// seen by every user.
        /// </summary>
        public static readonly WordToken Empty;

        static WordToken()
        {
            Empty = new WordToken();
        }

        public WordToken()
        {
            Value = string.Empty;
            Stem = string.Empty;
            Index = 0;
        }

        /// <summary>
        /// Initializes a new <see cref="WordToken"/> instance with the provided value, stem and index
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="stem">The stem</param>
        /// <param name="index">The index</param>
        public WordToken(string value, string stem, int index)
        {
            Value = value;
            Stem = stem;
            Index = index;
        }

        /// <summary>
        /// Gets or sets the stem of this token
        /// </summary>
        public string Stem
        {
            get => _stem;
            set => _stem = value;
        }

        /// <summary>
        /// Gets or sets the value of this token
        /// </summary>
        public string Value
        {
            get => _value;
            set => _value = value;
        }

        /// <summary>
        /// Gets or sets the index of this token in respect to the entire input
        /// </summary>
        public int Index
        {
            get => _index;
            set => _index = value;
        }

        /// <summary>
        /// This is the inclusive index of the last character: "cat" at index 4 ends at 6. An empty
        /// value gives Index - 1, and a null Value throws.
        /// </summary>
        public int EndIndex => Index + Value.Length - 1;
    }
}
