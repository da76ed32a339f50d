/*
 * Matches temperature unit names from the shared temperature-unit list, ignoring case, and wraps
 * each hit in a UnitTemperatureNameEntity.
 */
using System;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public class TemperatureNameRecognizer : EntryRecognizer
    {
        public TemperatureNameRecognizer()
            : base(Sys.UnitTemperatureName, StringComparer.OrdinalIgnoreCase)
        {
            Entries = EntryData.GetTemperatureUnits();
        }

        protected override IEntity CreateEntity(MatchItem match)
        {
            // match.Reference is forwarded so the entity keeps the reference the unit entry
            // carries.
            return new UnitTemperatureNameEntity(match.Value, match.Index, match.Reference);
        }
    }
}
