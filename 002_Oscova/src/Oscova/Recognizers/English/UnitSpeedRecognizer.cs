using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitSpeedEntity from input.
    /// </summary>

    public sealed class UnitSpeedRecognizer : BaseRegexRecognizer
    {
        private readonly Regex regex;

        /// <summary>
        /// Constructs a new instance of UnitSpeedRecognizer class.
        /// </summary>

        public UnitSpeedRecognizer(OscovaBot bot) : base(Sys.UnitSpeed)
        {
            EntryCollection speedUnits = EntryData.GetSpeedUnits();
            string unitPattern = ConstructRegexPattern(speedUnits);
            // Placeholder {0} takes the decimal amount pattern and {1} the alternatives built from
            // the speed unit entries.
            string speedPattern = string.Format(Sys.SpeedEntityPattern, Sys.DecimalEntityPattern, unitPattern);

            regex = RegexProvider.GetCompiledRegex(speedPattern, RegexOptions.IgnoreCase);
            // Every speed match contains a unit name, so name entities are registered as
            // overridable by the full speed entity.
            bot.Recognizers.SetOverridable(Sys.UnitSpeed, Sys.UnitSpeedName);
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
            // Uses the same entries the pattern came from, so the matched unit can be resolved
            // against that list.
            var entries = EntryData.GetSpeedUnits();
            UnitSpeedEntity entity = new UnitSpeedEntity();
            SetEntityProperties(entries, entity, match);
            return entity;
        }
    }
}
