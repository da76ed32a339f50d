namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// Contains a resolution value for an entity.
    /// </summary>
    public class ResolutionItem
    {
        /// <summary>
        /// Contains the name of the item.
        /// </summary>
        private readonly string _name;
        /// <summary>
        /// The value of this item.
        /// </summary>
        private readonly object _value;

        /// <summary>
        /// Initializes a new instance of <see cref="ResolutionItem"/>.
        /// </summary>
        /// <param name="name">The name of the item.</param>
        /// <param name="value">The value of the item.</param>
        public ResolutionItem(string name, object value)
        {
            // No check is made, so Name may be null or empty.
            _name = name;
            // The object is kept as given, null included; if it is mutable, later changes by the
            // caller are seen through Value.
            _value = value;
        }

        /// <summary>
        /// Gets the name of the item.
        /// </summary>
        public string Name => _name;
        /// <summary>
        /// Gets the value of the item.
        /// </summary>
        public object Value => _value;
    }
}
