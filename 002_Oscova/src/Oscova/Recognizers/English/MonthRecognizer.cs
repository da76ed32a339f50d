/*
 * Matches month names from the shared month list, ignoring case, and wraps each hit in a
 * MonthEntity.
 */
using System;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public class MonthRecognizer : EntryRecognizer
    {
        public MonthRecognizer()
            : base(Sys.Month, StringComparer.OrdinalIgnoreCase)
        {
            Entries = EntryData.GetMonthNames();
        }

        protected override IEntity CreateEntity(MatchItem match)
        {
            // The entity receives the match's Reference as well as its text and index.
            return new MonthEntity(match.Value, match.Index, match.Reference);
        }
    }
}
