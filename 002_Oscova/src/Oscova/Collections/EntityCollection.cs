using System;
using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Collections
{
    /// <summary>
    /// A collection of entities recognized in a request.
    /// </summary>
    public class EntityCollection : GenericCollection<IEntity>
    {
        public EntityCollection()
        {
        }

        public EntityCollection(IEnumerable<IEntity> entities)
        {
            AddRange(entities);
        }

        /// <summary>
        /// Gets the first entity of the specified entity type (compared ignoring case), or null.
        /// </summary>
        public IEntity OfType(string entityType)
        {
            // Returns the first match in the current order. After SortEntities, that is the match
            // earliest in the request.
            return this.FirstOrDefault(entity => string.Equals(entity.Type, entityType, StringComparison.OrdinalIgnoreCase));
        }

        public EntityCollection Clone()
        {
            return new EntityCollection(this);
        }

        /// <summary>
        /// Sorts the entities by their index in the request.
        /// </summary>
        public void SortEntities()
        {
            // ToList is needed before Clear because OrderBy is lazy and would otherwise read the
            // emptied collection. OrderBy is stable, so entities with equal indexes keep their
            // order.
            var sorted = this.OrderBy(entity => entity.Index).ToList();
            Clear();
            AddRange(sorted);
        }
    }
}
