using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitLengthEntity from input.
    /// </summary>

    public sealed class UnitLengthRecognizer : BaseRegexRecognizer
    {
        private readonly Regex regex;

        /// <summary>
        /// Constructs a new instance of UnitLengthRecognizer class.
        /// </summary>

        public UnitLengthRecognizer(OscovaBot bot) : base(Sys.UnitLength)
        {
            EntryCollection lengthUnits = EntryData.GetLengthUnits();

            string pattern = ConstructRegexPattern(lengthUnits);
            // Placeholder {0} takes the decimal amount pattern and {1} the alternatives built from
            // the length unit entries.
            string lengthPattern = string.Format(Sys.LengthEntityPattern, Sys.DecimalEntityPattern, pattern);
            regex = RegexProvider.GetCompiledRegex(lengthPattern, RegexOptions.IgnoreCase);

            // Every length match contains a unit name, so name entities are registered as
            // overridable by the full length entity.
            bot.Recognizers.SetOverridable(Sys.UnitLength, Sys.UnitLengthName);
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
            var entries = EntryData.GetLengthUnits();
            UnitLengthEntity entity = new UnitLengthEntity();
            SetEntityProperties(entries, entity, match);
            return entity;
        }
    }
}
