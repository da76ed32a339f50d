namespace Melrono.Bot.Oscova.Entities
{
    using Attributes;
    using Interfaces;

    /// <summary>
    /// Text entity.
    /// </summary>
    /// <seealso cref="IEntity" />
    public class TextEntity : IEntity
    {
        /// <summary>
        /// Every field is mutable. The instance is filled in through its setters after
        /// construction.
        /// </summary>
        private double _confidence;
        private int _matchedTokenCount;
        private string _type;
        private string _value;
        private int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextEntity"/> class.
        /// </summary>
        public TextEntity()
        {
            // Only Type is set here. Value stays null and Index, Confidence and MatchedTokenCount
            // stay 0 until the caller assigns them. ToString returns null until Value is set.
            Type = Sys.Text;
        }

        /// <summary>
        /// Gets the confidence.
        /// </summary>
        [Resolution("confidence")]
        public double Confidence {
            get => _confidence;
            set => _confidence = value;
        }

        /// <summary>
        /// Gets the matched token count.
        /// </summary>
        public int MatchedTokenCount {
            get => _matchedTokenCount;
            set => _matchedTokenCount = value;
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
        public string Value {
            get => _value;
            set => _value = value;
        }

        /// <summary>
        /// Gets or sets the index of the entity in the original text.
        /// </summary>
        public int Index {
            get => _index;
            set => _index = value;
        }

        /// <inheritdoc />
        public override string ToString() => Value;
    }
}
