/*
 * Recognizes US state, district and territory names from a fixed entry list and turns each match
 * into a StateNameEntity of type Sys.StatesUS.
 */
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using System;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes state from input.
    /// </summary>

    public sealed class UsStateRecognizer : EntryRecognizer
    {
        /// <summary>
        /// Constructs a new instance of UsStateRecognizer class.
        /// </summary>

        public UsStateRecognizer() : base(Sys.StatesUS, StringComparer.OrdinalIgnoreCase)
        {
            // The entries are compared with the OrdinalIgnoreCase comparer passed to the base, so
            // "texas" and "TEXAS" both correspond to "Texas". Multi-word names such as "New York"
            // are added as single entries.
            Entries.Add("Alabama");
            Entries.Add("Alaska");
            Entries.Add("American Samoa");
            Entries.Add("Arizona");
            Entries.Add("Arkansas");
            Entries.Add("California");
            Entries.Add("Colorado");
            Entries.Add("Connecticut");
            Entries.Add("Delaware");
            Entries.Add("District of Columbia");
            Entries.Add("Florida");
            Entries.Add("Georgia");
            Entries.Add("Guam Territory");
            Entries.Add("Hawaii");
            Entries.Add("Idaho");
            Entries.Add("Illinois");
            Entries.Add("Indiana");
            Entries.Add("Iowa");
            Entries.Add("Kansas");
            Entries.Add("Kentucky");
            Entries.Add("Louisiana");
            Entries.Add("Maine");
            Entries.Add("Maryland");
            Entries.Add("Massachusetts");
            Entries.Add("Michigan");
            Entries.Add("Minnesota");
            Entries.Add("Mississippi");
            Entries.Add("Missouri");
            Entries.Add("Montana");
            Entries.Add("Nebraska");
            Entries.Add("Nevada");
            Entries.Add("New Hampshire");
            Entries.Add("New Jersey");
            Entries.Add("New Mexico");
            Entries.Add("New York");
            Entries.Add("North Carolina");
            Entries.Add("North Dakota");
            Entries.Add("Northern Mariana Islands");
            Entries.Add("Ohio");
            Entries.Add("Oklahoma");
            Entries.Add("Oregon");
            Entries.Add("Pennsylvania");
            Entries.Add("Puerto Rico");
            Entries.Add("Rhode Island");
            Entries.Add("South Carolina");
            Entries.Add("South Dakota");
            Entries.Add("Tennessee");
            Entries.Add("Texas");
            Entries.Add("US Virgin Islands");
            Entries.Add("Utah");
            Entries.Add("Vermont");
            Entries.Add("Virginia");
            Entries.Add("Washington");
            Entries.Add("West Virginia");
            Entries.Add("Wisconsin");
            Entries.Add("Wyoming");
            // This is the only entry added with a second argument, whose array links the
            // abbreviation to the full name "District of Columbia".
            Entries.Add("DC", new string[] { "District of Columbia" });
        }

        /// <summary>
        /// An abstract method that should be implemented to create a entity based on the processed regex match.
        /// </summary>
        /// <param name="match">The sucessful regex match.</param>
        /// <returns>Returns the constructed entity.</returns>

        protected override IEntity CreateEntity(MatchItem match)
        {
            // The type is fixed to Sys.StatesUS, while the value, index and Reference come
            // straight from the entry match.
            return new StateNameEntity(Sys.StatesUS, match.Value, match.Index, match.Reference);
        }
    }
}
