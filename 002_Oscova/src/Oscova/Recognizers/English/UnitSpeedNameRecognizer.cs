using System;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;


namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitSpeedNameEntity from input.
    /// </summary>

    public class UnitSpeedNameRecognizer : EntryRecognizer
    {
        /// <summary>
        /// Constructs a new instance of UnitSpeedNameRecognizer class.
        /// </summary>

        public UnitSpeedNameRecognizer() : base(Sys.UnitSpeedName, StringComparer.OrdinalIgnoreCase)
        {
            // Shares the speed unit entries with UnitSpeedRecognizer. A bare name stays as this
            // entity, but it can be overridden inside an amount match.
            Entries = EntryData.GetSpeedUnits();
        }

        /// <summary>
        /// An abstract method that should be implemented to create a entity based on the processed regex match.
        /// </summary>
        /// <param name="match">The sucessful regex match.</param>
        /// <returns>Returns the constructed entity.</returns>

        protected override IEntity CreateEntity(MatchItem match)
        {
            return new UnitSpeedNameEntity(match.Value, match.Index, match.Reference);
        }
    }
}
