/*
 * Builds date entities from other recognized entities instead of scanning text itself; Parse
 * always returns an empty collection. The constructor registers four composite types and
 * subscribes to two recognizer events on the bot. A recognized DayEntity is copied into a
 * DateEntity. When a composite of one of the four types is created, the matching Create method
 * reads its month and day children, checks their text against the request, and parses a DateTime.
 * A DateEntity is added only when both steps succeed.
 */
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Events;
using Melrono.Bot.Oscova.Entities;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using System;

namespace Melrono.Bot.Oscova.Recognizers.English
{
	[EntityExample("date", "day", "period", "era", "epoch", "century", "decade", "year")]
	public class DateRecognizer : IEntityRecognizer
	{
		/// <summary>
		/// These expression-bodied properties rebuild the name on each access. The handler compares
		/// the names by string value, so each access still equals the name registered in the
		/// constructor.
		/// </summary>
		private static string MonthNumberType => string.Format(iy.cbq(21393), iy.cbq(2486), iy.cbq(21390));
		private static string NumberMonthType => string.Format(iy.cbq(21385), iy.cbq(2486), iy.cbq(21390));
		private static string MonthOrdinalType => string.Format(iy.cbq(21414), iy.cbq(2486), iy.cbq(21390));
		private static string OrdinalMonthType => string.Format(iy.cbq(21331), iy.cbq(2486), iy.cbq(21390));

		public DateRecognizer(OscovaBot bot)
		{
			// Each pair of arrays lists the same two child types in opposite order, so
			// MonthNumberType and NumberMonthType differ only in which child comes first.
			bot.CreateCompositeType(MonthNumberType, new string[] { iy.cbq(2464), iy.cbq(2378) }, 2);
			bot.CreateCompositeType(NumberMonthType, new string[] { iy.cbq(2378), iy.cbq(2464) }, 2);
			bot.CreateCompositeType(MonthOrdinalType, new string[] { iy.cbq(2464), iy.cbq(2431) }, 2);
			bot.CreateCompositeType(OrdinalMonthType, new string[] { iy.cbq(2431), iy.cbq(2464) }, 2);
			bot.Recognizers.EntityRecognized += (s, e) =>
			{
				// Only entities of this one type are considered. The cast below then also skips
				// any entity of that type that is not a DayEntity.
				if (e.Entity.Type != iy.cbq(2493))
					return;
				var dayEntity = e.Entity as DayEntity;
				if (dayEntity == null)
					return;
				// The new date reuses the day's text, index and DateTime, so both entities cover
				// the same span.
				DateEntity dateEntity = new DateEntity(dayEntity.Value, dayEntity.Index, dayEntity.DateTime);
				e.Entities.Add(dateEntity);
			};
			bot.Recognizers.CompositeEntityCreated += (s, e) =>
			{
				// Composites of any other type are ignored here and left to other subscribers,
				// such as DateTimeRecognizer.
				if (e.CompositeEntity.Type == MonthNumberType)
				{
					CreateMonthNumberDate(e);
				}
				else if (e.CompositeEntity.Type == NumberMonthType)
				{
					CreateNumberMonthDate(e);
				}
				else if (e.CompositeEntity.Type == MonthOrdinalType)
				{
					CreateMonthOrdinalDate(e);
				}
				else if (e.CompositeEntity.Type == OrdinalMonthType)
				{
					CreateOrdinalMonthDate(e);
				}
			};
		}

		public string EntityType
		{
			get
			{
				return iy.cbq(2486);
			}
		}

		private static void CreateMonthNumberDate(CompositeEntityCreatedEventArgs e)
		{
			Request request = e.Request;
			// OfType here yields a single child entity, not a sequence. Each composite is read as
			// holding one month child and one day child.
			MonthEntity month = e.CompositeEntity.Children.OfType<MonthEntity>();
			NumberEntity day = e.CompositeEntity.Children.OfType<NumberEntity>();
			// The pattern is built from the children's own text. The search is limited to the
			// composite's span of the normalized text. If nothing matches there, no date is added.
			Regex r = new Regex(string.Format(iy.cbq(21312), month.Value, day.Value), RegexOptions.IgnoreCase);
			Match match = r.Match(request.NormalizedText, e.CompositeEntity.Index, e.CompositeEntity.Value.Length);
			if (!match.Success)
				return;
			DateTime dateTime;
			// The month and day numbers are formatted into one string and parsed against a fixed
			// format with the invariant culture. An impossible pair, such as month 2 with day 30,
			// makes TryParseExact fail, and no entity is added.
			if (!DateTime.TryParseExact(string.Format(iy.cbq(21360), month.Month, day.Number), iy.cbq(21368), CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
				return;
			// The entity takes the regex match's text and index, which lie inside the composite's
			// span.
			DateEntity dateEntity = new DateEntity(match.Value, match.Index, dateTime);
			e.Entities.Add(dateEntity);
		}

		private static void CreateNumberMonthDate(CompositeEntityCreatedEventArgs e)
		{
			Request request = e.Request;
			MonthEntity month = e.CompositeEntity.Children.OfType<MonthEntity>();
			NumberEntity day = e.CompositeEntity.Children.OfType<NumberEntity>();
			// Same steps as CreateMonthNumberDate, with the day text placed first in the pattern
			// to follow the number-month order.
			Regex r = new Regex(string.Format(iy.cbq(21312), day.Value, month.Value), RegexOptions.IgnoreCase);
			Match match = r.Match(request.NormalizedText, e.CompositeEntity.Index, e.CompositeEntity.Value.Length);
			if (!match.Success)
				return;
			DateTime dateTime;
			if (!DateTime.TryParseExact(string.Format(iy.cbq(21360), month.Month, day.Number), iy.cbq(21368), CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
				return;
			DateEntity dateEntity = new DateEntity(match.Value, match.Index, dateTime);
			e.Entities.Add(dateEntity);
		}

		private static void CreateMonthOrdinalDate(CompositeEntityCreatedEventArgs e)
		{
			Request request = e.Request;
			MonthEntity month = e.CompositeEntity.Children.OfType<MonthEntity>();
			OrdinalEntity day = e.CompositeEntity.Children.OfType<OrdinalEntity>();
			Regex r = new Regex(string.Format(iy.cbq(21312), month.Value, day.Value), RegexOptions.IgnoreCase);
			Match match = r.Match(request.NormalizedText, e.CompositeEntity.Index, e.CompositeEntity.Value.Length);
			if (!match.Success)
				return;
			DateTime dateTime;
			// The ordinal's numeric value serves as the day number.
			if (!DateTime.TryParseExact(string.Format(iy.cbq(21360), month.Month, day.Ordinal), iy.cbq(21368), CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
				return;
			DateEntity dateEntity = new DateEntity(match.Value, match.Index, dateTime);
			e.Entities.Add(dateEntity);
		}

		private static void CreateOrdinalMonthDate(CompositeEntityCreatedEventArgs e)
		{
			Request request = e.Request;
			OrdinalEntity day = e.CompositeEntity.Children.OfType<OrdinalEntity>();
			MonthEntity month = e.CompositeEntity.Children.OfType<MonthEntity>();
			// This order uses a different pattern format string from the other three Create
			// methods.
			Regex r = new Regex(string.Format(iy.cbq(21345), day.Value, month.Value), RegexOptions.IgnoreCase);
			Match match = r.Match(request.NormalizedText, e.CompositeEntity.Index, e.CompositeEntity.Value.Length);
			if (!match.Success)
				return;
			DateTime dateTime;
			if (!DateTime.TryParseExact(string.Format(iy.cbq(21360), month.Month, day.Ordinal), iy.cbq(21368), CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
				return;
			DateEntity dateEntity = new DateEntity(match.Value, match.Index, dateTime);
			e.Entities.Add(dateEntity);
		}

		/// <summary>
		/// Always empty, since dates come only through the event handlers subscribed in the
		/// constructor.
		/// </summary>
		public EntityCollection Parse(Request request)
		{
			return new EntityCollection();
		}
	}
}
