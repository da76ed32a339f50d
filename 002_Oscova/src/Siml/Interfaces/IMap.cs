using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Melrono.Bot.Siml.Events;

namespace Melrono.Bot.Siml.Interfaces
{
    /// <summary>
    ///     Specifies the functionality of a map that is used in textual substitutions.
    /// </summary>
    public interface IMap : ICollection<IMapItem>
    {
        /// <summary>
        ///     Checks if the map contains an item with a specific content.
        /// </summary>
        /// <param name="content">Content of an item in the map.</param>
        bool Contains(string content);

        /// <summary>
        ///     Gets the item with the specified content from the map.
        /// </summary>
        /// <param name="content">The content of the item to locate in the map.</param>
        IMapItem this[string content] { get; set; }

        /// <summary>
        ///     Gets an IEnumerable collection containing the contents of the items in the map.
        /// </summary>
        IEnumerable<string> Contents { get; }

        /// <summary>
        ///     Removes an item with a specific content from the map.
        /// </summary>
        /// <param name="content">Content of an item in the map.</param>
        bool Remove(string content);

        /// <summary>
        ///     Adds a new item to the map.
        /// </summary>
        /// <param name="content">Content of the item to add.</param>
        /// <param name="value">Value of the item to add.</param>
        void Add(string content, string value);

        /// <summary>
        ///     Gets the name of the map.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        string Name { get; }

        /// <summary>
        /// Raised when the map changes; MapChangedEventArgs carries the details.
        /// </summary>
        event EventHandler<MapChangedEventArgs> Changed;
    }
}
