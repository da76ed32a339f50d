using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitInformationNameEntity from input.
    /// </summary>

    public class UnitInformationNameRecognizer : MultiEntryRecognizer
    {
        /// <summary>
        /// Constructs a new instance of UnitInformationNameRecognizer class.
        /// </summary>

        public UnitInformationNameRecognizer() : base(Sys.UnitInformationName)
        {
            // Symbols and full names are matched from separate entry lists. Either one produces
            // the same entity type, with the matched entry as its reference.
            EntryList.Add(EntryData.GetInformationUnitSymbols());
            EntryList.Add(EntryData.GetInformationUnitNames());
        }

        /// <summary>
        /// An abstract method that should be implemented to create a entity based on the processed regex match.
        /// </summary>
        /// <param name="match">The sucessful regex match.</param>
        /// <returns>Returns the constructed entity.</returns>

        protected override IEntity CreateEntity(MatchItem match)
        {
            return new UnitInformationNameEntity(match.Value, match.Index, match.Reference);
        }
    }
}
