/*
 * Finds an amount followed by a currency unit and turns each match into a CurrencyEntity. The
 * constructor builds one case-insensitive regex from the decimal pattern and the currency unit
 * entries. Regex hands that regex to the base class, and CreateEntity fills an entity from each
 * match.
 */
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Utilities;
using System.Text.RegularExpressions;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Common;

namespace Melrono.Bot.Oscova.Recognizers.English
{
	[EntityExample("currency", "dollars", "money")]
	public class CurrencyRecognizer : BaseRegexRecognizer
	{
		private readonly Regex currencyRegex;

		public CurrencyRecognizer(OscovaBot bot)
			: base(iy.cbq(2257))
		{
			EntryCollection entryCollection = EntryData.GetCurrencyUnits();
			string unitPattern = EntryPattern.Join(iy.cbq(121), entryCollection);
			string pattern = string.Format(iy.cbq(8618), Sys.DecimalEntityPattern, unitPattern);
			currencyRegex = RegexProvider.GetCompiledRegex(pattern, RegexOptions.IgnoreCase);
			// Passes this recognizer's key together with the key CurrencyNameRecognizer gives its
			// base, marking them overridable in the bot's recognizer collection.
			bot.Recognizers.SetOverridable(iy.cbq(2257), iy.cbq(2971));
		}

		public override Regex Regex
		{
			get
			{
				return currencyRegex;
			}
		}

		public override IEntity CreateEntity(Match match)
		{
			// The unit entries are loaded again on each call, and the amount and unit are read
			// from the match against them.
			EntryCollection entryCollection = EntryData.GetCurrencyUnits();
			CurrencyEntity currencyEntity = new CurrencyEntity();
			Utility.FillAmountUnitEntity(entryCollection, currencyEntity, match);
			return currencyEntity;
		}
	}
}
