using System;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Events
{
    /// <summary>
    /// Pairs a single recognized entity with the collection it was recognized into.
    /// </summary>
    public class EntityRecognizedEventArgs : EventArgs
    {
        public EntityRecognizedEventArgs(EntityCollection entities, IEntity entity)
        {
            Entities = entities;
            Entity = entity;
        }

        /// <summary>
        /// Gets the entities recognized so far; handlers may add to it.
        /// </summary>
        public EntityCollection Entities { get; }

        public IEntity Entity { get; }
    }

    /// <summary>
    /// Carries the request together with the full collection of entities extracted from it.
    /// </summary>
    public class EntitiesExtractedEventArgs : EventArgs
    {
        public EntitiesExtractedEventArgs(Request request, EntityCollection entities)
        {
            Request = request;
            Entities = entities;
        }

        public Request Request { get; }

        public EntityCollection Entities { get; }
    }

    /// <summary>
    /// Carries the request, its entities and the composite entity. Handlers may add to Entities.
    /// </summary>
    public class CompositeEntityCreatedEventArgs : EventArgs
    {
        public CompositeEntityCreatedEventArgs(Request request, EntityCollection entities, ICompositeEntity compositeEntity)
        {
            Request = request;
            Entities = entities;
            CompositeEntity = compositeEntity;
        }

        public Request Request { get; }

        /// <summary>
        /// Gets the entities of the request; handlers may add the entity the composite stands for.
        /// </summary>
        public EntityCollection Entities { get; }

        public ICompositeEntity CompositeEntity { get; }
    }
}
