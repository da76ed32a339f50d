using System;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;


namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitLengthNameEntity from input.
    /// </summary>

    public class UnitLengthNameRecognizer : EntryRecognizer
    {
        /// <summary>
        /// Constructs a new instance of UnitLengthNameRecognizer class.
        /// </summary>

        public UnitLengthNameRecognizer() : base(Sys.UnitLengthName, StringComparer.OrdinalIgnoreCase)
        {
            // Shares the length unit entries with UnitLengthRecognizer. A name outside an amount
            // match stays as this entity; inside one, it can be overridden.
            Entries = EntryData.GetLengthUnits();
        }

        /// <summary>
        /// An abstract method that should be implemented to create a entity based on the processed regex match.
        /// </summary>
        /// <param name="match">The sucessful regex match.</param>
        /// <returns>Returns the constructed entity.</returns>

        protected override IEntity CreateEntity(MatchItem match)
        {
            return new UnitLengthNameEntity(match.Value, match.Index, match.Reference);
        }
    }
}
