/*
 * Recognizes color names in request text from a fixed list written into the constructor. The
 * constructor fills the inherited Entries collection, which uses an OrdinalIgnoreCase comparer. On
 * the first Parse, the EntryRecognizer base bakes those entries into one compiled regex. It then
 * runs that regex over the normalized text and hands each MatchItem to CreateEntity here, which
 * wraps it in a ColorEntity. Because Parse bakes only while IsBaked is false, entries added after
 * the first Parse are not matched until IsBaked is reset and Bake runs again.
 */
using System;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes color entities.
    /// </summary>
    /// <seealso cref="Melrono.Bot.Oscova.Recognizers.EntryRecognizer" />
    public sealed class ColorRecognizer : EntryRecognizer
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRecognizer"/> class.
        /// </summary>
        public ColorRecognizer()
            : base(Sys.Color, StringComparer.OrdinalIgnoreCase)
        {
            // These names go into the collection created by the base constructor. Bake later
            // replaces Entries with a new EntryCollection built from them, so a reference to the
            // collection taken before baking does not track what the recognizer actually matches.
            this.Entries.Add("Coffee");
            this.Entries.Add("Chestnut");
            // Insertion order does not set match priority. Bake re-sorts all entries by descending
            // length before building the pattern, so "Brick Red" (9 characters) is placed ahead of
            // "Red" (3), and "Eggshell" (8) ahead of "Egg" (3).
            this.Entries.Add("Brick Red");
            this.Entries.Add("Maroon");
            this.Entries.Add("Dark Brown");
            this.Entries.Add("Brown");
            this.Entries.Add("Indian Red");
            this.Entries.Add("Almond");
            this.Entries.Add("Beaver");
            this.Entries.Add("Sandy Brown");
            this.Entries.Add("Bisque");
            this.Entries.Add("Desert");
            this.Entries.Add("Fawn");
            this.Entries.Add("Tan");
            this.Entries.Add("Red");
            this.Entries.Add("Pink");
            this.Entries.Add("Rose");
            this.Entries.Add("Crimson");
            this.Entries.Add("Hot Pink");
            this.Entries.Add("Ruby");
            this.Entries.Add("Amaranth");
            this.Entries.Add("Raspberry");
            this.Entries.Add("Cyclamen");
            this.Entries.Add("Rouge");
            this.Entries.Add("Sage");
            this.Entries.Add("Polo Blue");
            this.Entries.Add("Spearmint");
            this.Entries.Add("Orchid");
            this.Entries.Add("Deep Lilac");
            this.Entries.Add("Red Violet");
            this.Entries.Add("Thistle");
            this.Entries.Add("Fuchsia");
            this.Entries.Add("Mauve");
            this.Entries.Add("Pansy");
            this.Entries.Add("Goldenrod");
            this.Entries.Add("Tawny");
            this.Entries.Add("Gold");
            this.Entries.Add("Copper");
            this.Entries.Add("Coral");
            this.Entries.Add("Tomato");
            this.Entries.Add("Sienna");
            this.Entries.Add("Natural");
            this.Entries.Add("Burnt");
            this.Entries.Add("Cinnamon");
            this.Entries.Add("Grey");
            this.Entries.Add("French vanilla");
            this.Entries.Add("Pastel");
            this.Entries.Add("Cream");
            this.Entries.Add("Ecru");
            this.Entries.Add("Azure");
            this.Entries.Add("Beige");
            this.Entries.Add("Pine");
            this.Entries.Add("Ivory");
            this.Entries.Add("Waltz");
            this.Entries.Add("Jonquil");
            this.Entries.Add("Yellow");
            this.Entries.Add("Aspen");
            this.Entries.Add("Spruce");
            this.Entries.Add("Jade");
            this.Entries.Add("Ivy");
            this.Entries.Add("Basil");
            this.Entries.Add("Sea Green");
            this.Entries.Add("Olive");
            this.Entries.Add("Emerald");
            this.Entries.Add("Mint");
            this.Entries.Add("Mocha");
            this.Entries.Add("Vanilla");
            this.Entries.Add("Green");
            this.Entries.Add("Lavender");
            this.Entries.Add("Orchid");
            this.Entries.Add("Maroon");
            this.Entries.Add("Turquoise");
            this.Entries.Add("Seafoam");
            this.Entries.Add("Aqua");
            this.Entries.Add("Purple");
            this.Entries.Add("Cyan");
            this.Entries.Add("Dark Brown");
            this.Entries.Add("Chestnut");
            this.Entries.Add("Walnut");
            this.Entries.Add("Maple");
            this.Entries.Add("Aubergine");
            this.Entries.Add("Mahogany");
            this.Entries.Add("Nutmeg");
            this.Entries.Add("Sienna");
            this.Entries.Add("Taupe");
            this.Entries.Add("Plum");
            this.Entries.Add("Taupe");
            this.Entries.Add("Almond");
            this.Entries.Add("Taffy");
            this.Entries.Add("Desert");
            this.Entries.Add("Champagne");
            this.Entries.Add("Buttercup");
            this.Entries.Add("Apricot Jam");
            this.Entries.Add("Peach");
            this.Entries.Add("Flax");
            this.Entries.Add("Butternut");
            this.Entries.Add("Penny");
            this.Entries.Add("Hot pink");
            this.Entries.Add("Ecru");
            this.Entries.Add("Blush");
            this.Entries.Add("Blonde");
            this.Entries.Add("Smoke");
            this.Entries.Add("Steel");
            this.Entries.Add("Grey");
            this.Entries.Add("Charcoal");
            this.Entries.Add("Light Grey");
            this.Entries.Add("Silver");
            this.Entries.Add("Graphite");
            this.Entries.Add("Black");
            this.Entries.Add("Taupe");
            this.Entries.Add("Cement");
            this.Entries.Add("Clay");
            this.Entries.Add("Midnight");
            this.Entries.Add("Slate");
            this.Entries.Add("Lead");
            this.Entries.Add("Titanium");
            this.Entries.Add("Pewter");
            this.Entries.Add("Iron");
            this.Entries.Add("Mercury");
            this.Entries.Add("Pebble");
            this.Entries.Add("Granite");
            this.Entries.Add("Winter");
            // Single everyday words here, such as "True", "Soft", "Egg" and "Winter", are treated
            // like any other entry. A message like "that is true" can therefore produce a color
            // entity whenever the baked pattern matches the word.
            this.Entries.Add("True");
            this.Entries.Add("Jet");
            this.Entries.Add("Ebony");
            this.Entries.Add("Tortilla");
            this.Entries.Add("Bone");
            this.Entries.Add("Oatmeal");
            this.Entries.Add("Soft");
            this.Entries.Add("Egg");
            this.Entries.Add("Eggshell");
            this.Entries.Add("Alabaster");
            this.Entries.Add("Rainy Day");
            this.Entries.Add("Pastel");
            this.Entries.Add("Cream");
            this.Entries.Add("Linen");
            this.Entries.Add("Venice");
            this.Entries.Add("Parchment");
            this.Entries.Add("Safflower");
            this.Entries.Add("Corn");
        }

        /// <summary>
        /// Creates an instance of entity based out of provided regular expression match.
        /// </summary>
        /// <param name="match">The match item identified by this recognizer</param>
        /// <returns></returns>
        protected override IEntity CreateEntity(MatchItem match)
        {
            // Unlike EntityRecognizer, which looks the reference up in Entries by value, this
            // passes the MatchItem's own Value, Index and Reference straight to ColorEntity. A new
            // entity is returned on every call, and the base Parse skips only null results, so
            // every match lands in the returned EntityCollection.
            return new ColorEntity(match.Value, match.Index, match.Reference);
        }
    }
}
