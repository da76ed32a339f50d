/*
 * Turns day words in text into day entities that each carry a concrete date. The base entry
 * recognizer matches entries with a case-insensitive ordinal comparer and passes each hit to
 * CreateEntity, which resolves the date.
 */
using System;
using Melrono.Bot.Oscova.Entities;
using Melrono.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public sealed class DayRecognizer : EntryRecognizer
    {
        public DayRecognizer()
            : base(Sys.Day, StringComparer.OrdinalIgnoreCase)
        {
            // Assigning Entries replaces the collection, so the five keyword adds below must come
            // after this line or they would be lost.
            Entries = Utilities.EntryData.GetDayOfWeekNames();
            Entries.Add("today");
            Entries.Add("tomorrow");
            Entries.Add("yesterday");
            Entries.Add("endday");
            Entries.Add("efday");
        }

        protected override Interfaces.IEntity CreateEntity(MatchItem match)
        {
            // Because the comparer ignores case, the value is lowercased before each check. The
            // offsets from DateTime.Today are 0, +1, -1, +2 and -2 days; for example "Tomorrow"
            // gives Today.AddDays(1).
            if (match.Value.ToLower() == "today")
                return new DayEntity(match.Value, match.Index, DateTime.Today);

            if (match.Value.ToLower() == "tomorrow")
                return new DayEntity(match.Value, match.Index, DateTime.Today.AddDays(1));

            if (match.Value.ToLower() == "yesterday")
                return new DayEntity(match.Value, match.Index, DateTime.Today.AddDays(-1));

            if (match.Value.ToLower() == "endday")
                return new DayEntity(match.Value, match.Index, DateTime.Today.AddDays(2));

            if (match.Value.ToLower() == "efday")
                return new DayEntity(match.Value, match.Index, DateTime.Today.AddDays(-2));

            // Any match that is not one of the keywords falls through to here and is resolved by
            // Utility.Date.GetDateByDay.
            return new DayEntity(match.Value, match.Index, Utility.Date.GetDateByDay(match.Value));
        }
    }
}
