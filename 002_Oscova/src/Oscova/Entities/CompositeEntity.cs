using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Extensions;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// An entity made of child entities found next to each other in the request.
    /// </summary>
    public class CompositeEntity : ICompositeEntity
    {
        private readonly Request _request;

        public CompositeEntity(string type, Request request)
        {
            Type = type;
            // The request is kept so Value can be cut from its normalized text. Child indices must
            // refer to that text.
            _request = request;
            Children = new EntityCollection();
        }

        public string Type { get; set; }

        /// <summary>
        /// Children must be in text order. Index and Value treat the first child as the start and
        /// the last child's EndIndex as the end, inclusive. Example: children at 0–2 and 4–8 give
        /// Substring(0, 9).
        /// </summary>
        public EntityCollection Children { get; }

        /// <summary>
        /// Gets the index of the first child.
        /// </summary>
        public int Index => Children.Count == 0 ? -1 : Children[0].Index;

        /// <summary>
        /// Gets the request text from the first child's start to the last child's end.
        /// </summary>
        public string Value => Children.Count == 0
            ? string.Empty
            : _request.NormalizedText.Substring(Index, Children[Children.Count - 1].EndIndex() - Index + 1);

        public override string ToString() => Value;
    }
}
