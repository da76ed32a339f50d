using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitWeightEntity from input.
    /// </summary>

    public sealed class UnitWeightRecognizer : BaseRegexRecognizer
    {
        private readonly Regex regex;

        /// <summary>
        /// Constructs a new instance of UnitWeightRecognizer class.
        /// </summary>

        public UnitWeightRecognizer(OscovaBot bot) : base(Sys.UnitWeight)
        {
            EntryCollection weightUnits = EntryData.GetWeightUnits();

            string unitPattern = ConstructRegexPattern(weightUnits);
            // Placeholder {0} takes the decimal amount pattern and {1} the alternatives built from
            // the weight unit entries.
            string weightPattern = string.Format(Sys.WeightEntityPattern, Sys.DecimalEntityPattern, unitPattern);

            regex = RegexProvider.GetCompiledRegex(weightPattern, RegexOptions.IgnoreCase);
            // Every weight match contains a unit name, so name entities are registered as
            // overridable by the full weight entity.
            bot.Recognizers.SetOverridable(Sys.UnitWeight, Sys.UnitWeightName);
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
            var entries = EntryData.GetWeightUnits();
            UnitWeightEntity entity = new UnitWeightEntity();
            SetEntityProperties(entries, entity, match);
            return entity;
        }
    }
}
