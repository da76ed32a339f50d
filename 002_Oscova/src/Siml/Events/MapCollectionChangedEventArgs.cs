/*
 * Event data describing a change to a map collection: the map involved and the effect the change
 * had on the collection.
 */
using System;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml.Events
{
    public class MapCollectionChangedEventArgs : EventArgs
    {
        #region Fields
        private IMap _map;
        private MapCollectionEffect _effectOnCollection;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Leaves Map null and EffectOnCollection at the enum's default value, so the code raising
        /// the event fills both through the public setters after construction.
        /// </summary>
        public MapCollectionChangedEventArgs()
        {
        }

        #endregion

        #region Properties

        public IMap Map
        {
            get
            {
                return _map;
            }
            set
            {
                _map = value;
            }
        }
        public MapCollectionEffect EffectOnCollection
        {
            get
            {
                return _effectOnCollection;
            }

            set
            {
                _effectOnCollection = value;
            }
        }
        #endregion


    }
}
