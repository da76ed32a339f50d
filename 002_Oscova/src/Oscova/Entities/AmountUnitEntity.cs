/*
 * Defines entities that pair a number with a unit. AgeEntity and CurrencyEntity only fix the Type,
 * and AgeEntity's Parse hands the entries, itself and the match to Utility.FillAmountUnitEntity to
 * set its values.
 */
using System.Text.RegularExpressions;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Base class of the entities made of an amount and a unit.
    /// </summary>
    public class AmountUnitEntity : INumberUnitEntity
    {
        public AmountUnitEntity(string type)
        {
            Type = type;
        }

        public string Type { get; set; }

        public string Value { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// The names given to Resolution become the keys of this entity's resolutions in
        /// EntityContract.
        /// </summary>
        [Resolution("amount")]
        public double Amount { get; set; }

        [Resolution("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Amount 5 and Unit "kg" give "5 kg"; the number is formatted with the current culture.
        /// </summary>
        public override string ToString() => $"{Amount} {Unit}";
    }

    public class AgeEntity : AmountUnitEntity
    {
        public AgeEntity() : base(Sys.Age)
        {
        }

        public void Parse(EntryCollection entries, Match match)
        {
            Utility.FillAmountUnitEntity(entries, this, match);
        }
    }

    public class CurrencyEntity : AmountUnitEntity
    {
        public CurrencyEntity() : base(Sys.Currency)
        {
        }
    }
}
