using System.Globalization;
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Extensions;

namespace Melrono.Bot.Oscova.Utilities
{
    internal static class Utility
    {
        /// <summary>
        /// Fills an amount-with-unit entity from a match: the value and index of the match, the amount and the
        /// canonical unit (the matched entry's reference, else its value). Matches without the named groups
        /// "amount" and "unit" are split into the leading number and the rest.
        /// </summary>
        public static void FillAmountUnitEntity(EntryCollection entries, AmountUnitEntity entity, Match match)
        {
            var amount = match.Groups["amount"];
            var number = amount.Success ? amount : Regex.Match(match.Value, Patterns.FormattableNumber);
            var unit = match.Groups["unit"].Success
                ? match.Groups["unit"].Value
                : match.Value.Substring(number.Index + number.Length).TrimStart().TrimStart('-');
            var entry = entries.Find(unit);

            entity.Value = match.Value;
            entity.Index = match.Index;
            // NumberStyles.Number with invariant culture takes "," as a thousands separator, so
            // "1,500" gives 1500. An empty number throws FormatException.
            entity.Amount = double.Parse(number.Value, NumberStyles.Number, CultureInfo.InvariantCulture);
            // A unit not found in entries is kept as matched.
            entity.Unit = entry == null ? unit : entry.Reference ?? entry.Value;
        }
    }
}
