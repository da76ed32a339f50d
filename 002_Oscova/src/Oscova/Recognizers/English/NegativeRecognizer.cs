/*
 * Recognizes a small fixed set of words as negative entities, ignoring case. Each hit becomes a
 * NegativeEntity with only its text and index.
 */
using System;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public sealed class NegativeRecognizer : EntryRecognizer
    {
        public NegativeRecognizer() 
            : base(Sys.Negative, StringComparer.OrdinalIgnoreCase)
        {
            // Nine entries are listed: three base words, each with several reordered-letter
            // spellings. Each spelling is a separate entry, so text containing any one of them
            // matches.
            Entries.Add("Unable");
            Entries.Add("Unabie");
            Entries.Add("Unale");
            Entries.Add("Uabie");
            Entries.Add("Uanble");
            Entries.Add("Uabnle");
            Entries.Add("Abusive");
            Entries.Add("Absuive");
            Entries.Add("Absuvie");
        }

        protected override IEntity CreateEntity(MatchItem match)
        {
            return new NegativeEntity(match.Value, match.Index);
        }
    }
}
