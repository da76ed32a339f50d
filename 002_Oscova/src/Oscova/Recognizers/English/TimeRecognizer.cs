/*
 * Extracts time entities from a request's normalized text using three case-insensitive patterns.
 * The first matches an hour with a meridiem, the second an hour and minute with an optional
 * meridiem, and the third an amount with a unit, read as minutes or hours from now. Each pattern
 * scans the whole text in its own pass, and every match whose text parses is added to one
 * collection. Nothing removes overlaps between passes, so a span matched by two patterns yields
 * two entities. The constructor also registers Time as overridable with Duration and with
 * UnitLength on the bot's recognizers.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes any time related information from input.
    /// </summary>

    public sealed class TimeRecognizer : IEntityRecognizer
    {
        /// <summary>
        /// Fixed to Sys.Time in the constructor and exposed through EntityType.
        /// </summary>
        private readonly string entityType;
        private readonly Regex regexHourMeridiem;
        private readonly Regex regexHourMinuteMeridiem;
        private readonly Regex regexNumberUnit;

        /// <summary>
        /// Contructs a new instance of TimeRecognizer.
        /// </summary>

        public TimeRecognizer(OscovaBot bot)
        {
            entityType = Sys.Time;
            // Both registrations happen once per instance, before any Parse call.
            bot.Recognizers.SetOverridable(Sys.Time, Sys.Duration);
            bot.Recognizers.SetOverridable(Sys.Time, Sys.UnitLength);

            // Each pattern is compiled once here and reused on every Parse call.
            regexHourMeridiem = RegexProvider.GetCompiledRegex(Sys.TimeEntityPatternHourMeridiem, RegexOptions.IgnoreCase);
            regexHourMinuteMeridiem = RegexProvider.GetCompiledRegex(Sys.TimeEntityPatternHourMinuteMeridiem, RegexOptions.IgnoreCase);
            regexNumberUnit = RegexProvider.GetCompiledRegex(Sys.TimeEntityPatternNumberUnit, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Gets the entity type.
        /// </summary>

        public string EntityType => entityType;

        /// <summary>
        /// Gets the regex for time with format - "HH Meridiem"
        /// </summary>

        public Regex RegexHourMeridiem => regexHourMeridiem;

        /// <summary>
        /// Gets the regex for time with format - "HH:mm Meridiem"
        /// </summary>

        public Regex RegexHourMinuteMeridiem => regexHourMinuteMeridiem;

        /// <summary>
        /// Gets the regex for time with format - "Amount Unit_of_Time"
        /// </summary>

        public Regex RegexNumberUnit => regexNumberUnit;

        /// <summary>
        /// Extracts any time related information from input.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>

        public EntityCollection Parse(Request request)
        {
            // Collects entities from all three passes; the result is empty rather than null when
            // nothing parses.
            EntityCollection entities = new EntityCollection();

            foreach (Match match in RegexHourMeridiem.Matches(request.NormalizedText))
            {
                Group timeGroup = match.Groups[Sys.TimeUnitHour];
                Group meridiemGroup = match.Groups["meridiem"];

                DateTime dateTime;
                // Joins the hour and meridiem values with no separator, e.g. "7" and "pm" become
                // "7pm". The joined text must fit TimeHourMeridiemFormat exactly under the
                // invariant culture. A failed parse skips the match silently. Because the text has
                // no date part, the parsed DateTime carries the current date.
                if (DateTime.TryParseExact(string.Format("{0}{1}", timeGroup.Value, meridiemGroup.Value),Sys.TimeHourMeridiemFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                {
                    // The entity keeps the raw matched text and its index in the normalized text
                    // along with the parsed time.
                    var timeEntity = new TimeEntity(match.Value, match.Index, dateTime);
                    entities.Add(timeEntity);
                }
            }

            foreach (Match match in RegexHourMinuteMeridiem.Matches(request.NormalizedText))
            {
                Group timeGroup = match.Groups[Sys.TimeUnitHour];
                Group colonGroup = match.Groups[Sys.TimeUnitMinute];
                Group meridiemGroup = match.Groups["meridiem"];

                // With an empty meridiem, the else branch parses hour and minute alone using
                // TimeHourMinuteFormat.
                if (!string.IsNullOrEmpty(meridiemGroup.Value))
                {
                    DateTime dateTime;
                    // The group values are joined with nothing between them, so the format string
                    // must agree exactly with what the groups capture.
                    if (DateTime.TryParseExact(string.Format("{0}{1}{2}", timeGroup.Value, colonGroup.Value, meridiemGroup.Value), Sys.TimeHourMinuteMeridiemFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                    {
                        var timeEntity = new TimeEntity(match.Value, match.Index, dateTime);
                        entities.Add(timeEntity);
                    }
                }
                else
                {
                    DateTime dateTime;
                    if (DateTime.TryParseExact(string.Format("{0}{1}", timeGroup.Value, colonGroup.Value), Sys.TimeHourMinuteFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                    {
                        var timeEntity = new TimeEntity(match.Value, match.Index, dateTime);
                        entities.Add(timeEntity);
                    }
                }

            }

            // Third pass reads relative times: an integer amount followed by a unit.
            foreach (Match match in RegexNumberUnit.Matches(request.NormalizedText))
            {
                Group amountGroup = match.Groups["amount"];
                string unit = match.Groups["unit"].Value;

                int amount;
                // Amounts that are not plain integers, such as decimals or values beyond int
                // range, produce no entity.
                if (int.TryParse(amountGroup.Value, out amount))
                {
                    // The unit is tested by prefix, ignoring case. Minute is checked before hour,
                    // and a unit matching neither is dropped.
                    if (unit.StartsWith(Sys.TimeUnitMinute, StringComparison.OrdinalIgnoreCase))
                    {
                        // The time is relative to the local clock when Parse runs, e.g. 15 at
                        // 10:00 gives 10:15, so repeated calls give different values.
                        var dateTime = DateTime.Now.AddMinutes(amount);
                        var timeEntity = new TimeEntity(match.Value, match.Index, dateTime);
                        entities.Add(timeEntity);
                    }
                    else if (unit.StartsWith(Sys.TimeUnitHour, StringComparison.OrdinalIgnoreCase))
                    {
                        var dateTime = DateTime.Now.AddHours(amount);
                        var timeEntity = new TimeEntity(match.Value, match.Index, dateTime);
                        entities.Add(timeEntity);
                    }
                }
            }

            return entities;
        }
    }
}
