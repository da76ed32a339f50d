using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitVolumeEntity from input.
    /// </summary>

    public class UnitVolumeRecognizer : BaseRegexRecognizer
    {
        private readonly Regex regex;

        /// <summary>
        /// Builds the volume pattern from the volume unit entries and lets full volume matches
        /// override bare unit names.
        /// </summary>
        public UnitVolumeRecognizer(OscovaBot bot) : base(Sys.UnitVolume)
        {
            EntryCollection unitVolumes = EntryData.GetVolumeUnits();

            string pattern = ConstructRegexPattern(unitVolumes);
            // Placeholder {0} takes the decimal amount pattern and {1} the unit alternatives.
            string volumePattern = string.Format(Sys.VolumeEntityPattern, Sys.DecimalEntityPattern, pattern);
            regex = RegexProvider.GetCompiledRegex(volumePattern, RegexOptions.IgnoreCase);

            // Every volume match contains a unit name, so name entities are made overridable by
            // the full volume entity.
            bot.Recognizers.SetOverridable(Sys.UnitVolume, Sys.UnitVolumeName);
        }


        /// <summary>
        /// Gets regex this will be used to recognizer the entity.
        /// </summary>

        public override Regex Regex
        {
            get
            {
                return regex;
            }
        }

        /// <summary>
        /// Creates a entity based on the processed regex match.
        /// </summary>
        /// <param name="match">The sucessful regex match.</param>
        /// <returns>Returns the constructed entity.</returns>

        public override IEntity CreateEntity(Match match)
        {
            // Uses the same entries the pattern came from to resolve the matched unit.
            var entries = EntryData.GetVolumeUnits();
            UnitVolumeEntity entity = new UnitVolumeEntity();
            SetEntityProperties(entries, entity, match);
            return entity;
        }
    }
}
