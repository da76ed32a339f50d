/*
 * Recognizes language names from a fixed list written into the constructor, ignoring case. Each
 * hit becomes a LanguageEntity that carries its text, index and entry reference.
 */
using System;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    public sealed class LanguageRecognizer : EntryRecognizer
    {
        public LanguageRecognizer()
            : base(Sys.Language, StringComparer.OrdinalIgnoreCase)
        {
            // Names are added to the Entries collection already present rather than to a newly
            // assigned one. The 63 names run alphabetically from Afar to Igbo, so a language
            // outside this list is not matched.
            Entries.Add("Afar");
            Entries.Add("Afrikaans");
            Entries.Add("Akan");
            Entries.Add("Albanian");
            Entries.Add("Amharic");
            Entries.Add("Arabic");
            Entries.Add("Aragonese");
            Entries.Add("Armenian");
            Entries.Add("Assamese");
            Entries.Add("Avaric");
            Entries.Add("Avestan");
            Entries.Add("Aymara");
            Entries.Add("Azerbaijani");
            Entries.Add("Bambara");
            Entries.Add("Bashkir");
            Entries.Add("Basque");
            Entries.Add("Belarusian");
            Entries.Add("Bengali");
            Entries.Add("Bihari");
            Entries.Add("Bislama");
            Entries.Add("Bosnian");
            Entries.Add("Breton");
            Entries.Add("Bulgarian");
            Entries.Add("Burmese");
            Entries.Add("Catalan");
            Entries.Add("Chamorro");
            Entries.Add("Chechen");
            Entries.Add("Chichewa");
            Entries.Add("Chinese");
            Entries.Add("Chuvash");
            Entries.Add("Cornish");
            Entries.Add("Corsican");
            Entries.Add("Cree");
            Entries.Add("Croatian");
            Entries.Add("Czech");
            Entries.Add("Danish");
            Entries.Add("Divehi");
            Entries.Add("Dutch");
            Entries.Add("Dzongkha");
            Entries.Add("English");
            Entries.Add("Estonian");
            Entries.Add("Ewe");
            Entries.Add("Faroese");
            Entries.Add("Fijian");
            Entries.Add("Finnish");
            Entries.Add("French");
            Entries.Add("Fula");
            Entries.Add("Galician");
            Entries.Add("Ganda");
            Entries.Add("Georgian");
            Entries.Add("German");
            Entries.Add("Greek");
            // StringComparer.OrdinalIgnoreCase folds case but not accents, so "guarani" without
            // the í is not equal to this entry.
            Entries.Add("Guaraní");
            Entries.Add("Gujarati");
            // A multi-word name such as this one is stored as a single entry.
            Entries.Add("Haitian Creole");
            Entries.Add("Hausa");
            Entries.Add("Hebrew");
            Entries.Add("Hindi");
            Entries.Add("Hiri Motu");
            Entries.Add("Hungarian");
            Entries.Add("Icelandic");
            Entries.Add("Ido");
            Entries.Add("Igbo");
        }

        protected override IEntity CreateEntity(MatchItem match)
        {
            // match.Reference is passed through so the entity can keep what the matched entry
            // refers to.
            return new LanguageEntity(match.Value, match.Index, match.Reference);
        }
    }
}
