/*
 * Matches Indian state names from a shared entry list, ignoring case, and produces StateNameEntity
 * objects typed as Sys.StatesIndia.
 */
using System;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public sealed class IndianStateRecognizer : EntryRecognizer
    {
        public IndianStateRecognizer()
            : base(Sys.StatesIndia, StringComparer.OrdinalIgnoreCase)
        {
            Entries = EntryData.GetIndianStates();
        }

        protected override IEntity CreateEntity(MatchItem match)
        {
            // match.Reference is forwarded so the entity keeps whatever reference the entry list
            // attached to the matched name.
            return new StateNameEntity(Sys.StatesIndia, match.Value, match.Index, match.Reference);
        }
    }
}
