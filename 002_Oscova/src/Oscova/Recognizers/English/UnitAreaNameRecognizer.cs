using System;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitAreaNameEntity from input.
    /// </summary>

    public class UnitAreaNameRecognizer : EntryRecognizer
    {
        /// <summary>
        /// Constructs a new instance of UnitAreaNameRecognizer class.
        /// </summary>

        public UnitAreaNameRecognizer() : base(Sys.UnitAreaName, StringComparer.OrdinalIgnoreCase)
        {
            // Shares the area unit entries with UnitAreaRecognizer. A name found on its own
            // becomes this entity; inside an area match, it can be overridden.
            Entries = EntryData.GetAreaUnits();
        }

        /// <summary>
        /// An abstract method that should be implemented to create a entity based on the processed regex match.
        /// </summary>
        /// <param name="match">The sucessful regex match.</param>
        /// <returns>Returns the constructed entity.</returns>

        protected override IEntity CreateEntity(MatchItem match)
        {
            return new UnitAreaNameEntity(match.Value, match.Index, match.Reference);
        }
    }
}
