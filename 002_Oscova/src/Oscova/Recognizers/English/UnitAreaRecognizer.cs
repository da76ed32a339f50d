using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitAreaEntity from input.
    /// </summary>

    public class UnitAreaRecognizer : BaseRegexRecognizer
    {
        private readonly Regex regex;

        /// <summary>
        /// Constructs a new instance of UnitAreaRecognizer class.
        /// </summary>

        public UnitAreaRecognizer(OscovaBot bot) : base(Sys.UnitArea)
        {
            EntryCollection unitAreas = EntryData.GetAreaUnits();

            string pattern = ConstructRegexPattern(unitAreas);
            // Placeholder {0} receives the decimal pattern for the amount and {1} the alternatives
            // built from the area unit entries.
            string areaPattern = string.Format(Sys.AreaEntityPattern, Sys.DecimalEntityPattern, pattern);
            regex = RegexProvider.GetCompiledRegex(areaPattern, RegexOptions.IgnoreCase);

            // Every area match contains a unit name, so name entities are registered as
            // overridable by the full area entity.
            bot.Recognizers.SetOverridable(Sys.UnitArea, Sys.UnitAreaName);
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
            // Uses the same entries the pattern was built from, so the matched unit can be
            // resolved against them.
            var entries = EntryData.GetAreaUnits();
            UnitAreaEntity entity = new UnitAreaEntity();
            SetEntityProperties(entries, entity, match);
            return entity;
        }
    }
}
