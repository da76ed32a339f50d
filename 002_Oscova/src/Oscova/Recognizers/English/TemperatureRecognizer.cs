using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes the temperature from input.
    /// </summary>

    public sealed class TemperatureRecognizer : BaseRegexRecognizer
    {
        private readonly Regex regex;

        /// <summary>
        /// Constructs a new instance of TemperatureRecognizer class.
        /// </summary>

        public TemperatureRecognizer(OscovaBot bot) : base(Sys.Temperature)
        {
            EntryCollection temperatureUnits = EntryData.GetTemperatureUnits();
            string pattern = ConstructRegexPattern(temperatureUnits);
            // Placeholder {0} takes the decimal amount pattern and {1} the unit alternatives built
            // from the temperature entries.
            string temperaturePattern = string.Format(Sys.TemperatureEntityPattern, Sys.DecimalEntityPattern, pattern);
            regex = RegexProvider.GetCompiledRegex(temperaturePattern, RegexOptions.IgnoreCase);

            // Every temperature match contains a unit name, so unit name entities are registered
            // as overridable by the full temperature entity.
            bot.Recognizers.SetOverridable(Sys.Temperature, Sys.UnitTemperatureName);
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
            // Uses the same unit list the pattern came from, so the matched unit can be resolved
            // against it.
            var entries = EntryData.GetTemperatureUnits();
            TemperatureEntity entity = new TemperatureEntity();
            SetEntityProperties(entries, entity, match);
            return entity;
        }
    }
}
