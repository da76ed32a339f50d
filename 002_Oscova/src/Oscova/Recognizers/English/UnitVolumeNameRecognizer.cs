using System;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitVolumeNameEntity from input.
    /// </summary>

    public class UnitVolumeNameRecognizer : EntryRecognizer
    {
        /// <summary>
        /// Matches volume unit names alone, using the entries UnitVolumeRecognizer builds its
        /// pattern from. Comparison ignores case.
        /// </summary>
        public UnitVolumeNameRecognizer() : base(Sys.UnitVolumeName, StringComparer.OrdinalIgnoreCase)
        {
            Entries = EntryData.GetVolumeUnits();
        }

        /// <summary>
        /// An abstract method that should be implemented to create a entity based on the processed regex match.
        /// </summary>
        /// <param name="match">The sucessful regex match.</param>
        /// <returns>Returns the constructed entity.</returns>

        protected override IEntity CreateEntity(MatchItem match)
        {
            return new UnitVolumeNameEntity(match.Value, match.Index, match.Reference);
        }
    }
}
