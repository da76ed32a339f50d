using System;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitWeightNameEntity from input.
    /// </summary>

    public class UnitWeightNameRecognizer : EntryRecognizer
    {
        /// <summary>
        /// Constructs a new instance of UnitWeightNameRecognizer class.
        /// </summary>

        public UnitWeightNameRecognizer() : base(Sys.UnitWeightName, StringComparer.OrdinalIgnoreCase)
        {
            // Shares the weight unit entries with UnitWeightRecognizer. A bare name stays as this
            // entity, but it can be overridden inside an amount match.
            Entries = EntryData.GetWeightUnits();
        }

        /// <summary>
        /// An abstract method that should be implemented to create a entity based on the processed regex match.
        /// </summary>
        /// <param name="match">The sucessful regex match.</param>
        /// <returns>Returns the constructed entity.</returns>

        protected override IEntity CreateEntity(MatchItem match)
        {
            return new UnitWeightNameEntity(match.Value, match.Index, match.Reference);
        }
    }
}
