/*
 * Recognizes a fixed set of words as positive entities, ignoring case, and wraps each hit in a
 * PostiveEntity with its text and index.
 */
using System;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public sealed class PositiveRecognizer : EntryRecognizer
    {
        public PositiveRecognizer()
            : base(Sys.Positive, StringComparer.OrdinalIgnoreCase)
        {
            // There are 36 entries, grouped as a base word followed by several reordered-letter
            // spellings of it. Every spelling is its own entry, so a text containing any of them
            // produces a match just as the base word does.
            Entries.Add("Proactive");
            Entries.Add("Proactiev");
            Entries.Add("Proactiove");
            Entries.Add("Proactvie");
            Entries.Add("Archaic");
            Entries.Add("Archic");
            Entries.Add("Archica");
            Entries.Add("Archac");
            Entries.Add("Sacraic");
            Entries.Add("Sacriac");
            Entries.Add("Sacirac");
            Entries.Add("Sscaric");
            Entries.Add("Sscraic");
            Entries.Add("Precaution");
            Entries.Add("Precaiton");
            Entries.Add("Precautio");
            Entries.Add("Precatuin");
            Entries.Add("Precuation");
            Entries.Add("Precautino");
            Entries.Add("Abreact");
            Entries.Add("Abraect");
            Entries.Add("Aberact");
            Entries.Add("Abreaction");
            Entries.Add("Abraectoin");
            Entries.Add("Aberaction");
            Entries.Add("Abraection");
            Entries.Add("Actual");
            Entries.Add("Acutal");
            Entries.Add("Acutla");
            Entries.Add("Achiever");
            Entries.Add("Acheiver");
            Entries.Add("Achievre");
            Entries.Add("Achivere");
            Entries.Add("Ashcire");
            Entries.Add("Ashcrie");
            Entries.Add("Ashicre");
        }

        protected override IEntity CreateEntity(MatchItem match)
        {
            // Only the text and position are kept; no reference is passed on.
            return new PostiveEntity(match.Value, match.Index);
        }
    }
}
