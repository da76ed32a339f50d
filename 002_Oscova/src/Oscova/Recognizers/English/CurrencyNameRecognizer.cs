using Melrono.Bot.Oscova.Utilities;

namespace Melrono.Bot.Oscova.Recognizers.English
{
	/// <summary>
	/// Recognizes a currency name or unit and converts it into an entity.
	/// </summary>
	public sealed class CurrencyNameRecognizer : EntryRecognizer
	{
		public CurrencyNameRecognizer()
			: base(iy.cbq(2971), System.StringComparer.OrdinalIgnoreCase)
		{
			// Entries come from the same currency unit list CurrencyRecognizer uses, matched
			// ignoring case.
			Entries = EntryData.GetCurrencyUnits();
		}

		protected override Melrono.Bot.Oscova.Interfaces.IEntity CreateEntity(MatchItem match)
		{
			return new Melrono.Bot.Oscova.Entities.CurrencyNameEntity(match.Value, match.Index, match.Reference);
		}
	}
}
