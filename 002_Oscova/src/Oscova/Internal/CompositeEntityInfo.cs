using System.Collections.Generic;

namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// Contains the composite entity matching data for a match between a user text and expression.
    /// </summary>
    public class CompositeEntityInfo
    {
        /// <summary>
        /// Contains the children entity types.
        /// </summary>
        private readonly List<string> _children;
        /// <summary>
        /// Contains the composite entity type.
        /// </summary>
        private readonly string _compositeEntityType;
        /// <summary>
        /// Contains the word distance.
        /// </summary>
        private int _wordDistance;

        /// <summary>
        /// Initializes a new instance of <see cref="CompositeEntityInfo"/>.
        /// </summary>
        /// <param name="entityType"></param>
        /// <param name="childrenEntityTypes"></param>
        /// <param name="wordDistance"></param>
        public CompositeEntityInfo(string entityType,List<string> childrenEntityTypes, int wordDistance)
        {
            _compositeEntityType = entityType;
            // The caller's list is kept as is, not copied, so later changes made through either
            // reference show up in Children. A null list is accepted and returned unchanged.
            _children = childrenEntityTypes;
            // Assigned through the property, which accepts any value, including zero and
            // negatives; it can also be changed after construction.
            WordDistance = wordDistance;
        }

        /// <summary>
        /// Gets the composite entity type.
        /// </summary>
        public string CompositeEntityType => _compositeEntityType;
        /// <summary>
        /// Gets the child entity types.
        /// </summary>
        public List<string> Children => _children;
        /// <summary>
        /// Gets or sets the word distance.
        /// </summary>
        public int WordDistance
        {
            get { return _wordDistance; }
            set { _wordDistance = value; }
        }
    }
}
