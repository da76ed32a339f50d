/*
 * Combines a date entity and a time entity into one DateTimeEntity. The constructor registers a
 * composite type whose first child key is the one DateRecognizer returns as its EntityType. It
 * then handles CompositeEntityCreated for that type only. Parse always returns an empty
 * collection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Utilities;
using Melrono.Bot.Common;

namespace Melrono.Bot.Oscova.Recognizers.English
{
	[EntityExample("time", "hour", "minute", "second", "moment")]
	public class DateTimeRecognizer : IEntityRecognizer
	{
		private static string DateTimeType => string.Format(iy.cbq(6335), iy.cbq(2392), iy.cbq(21390));

		public DateTimeRecognizer(OscovaBot bot)
		{
			bot.CreateCompositeType(DateTimeType, new string[] { iy.cbq(2486), iy.cbq(2385) }, 2);
			bot.Recognizers.CompositeEntityCreated += (s, e) =>
			{
				if (e.CompositeEntity.Type == DateTimeType)
				{
					CreateDateTimeEntity(e);
				}
			};
		}

		private static void CreateDateTimeEntity(Events.CompositeEntityCreatedEventArgs e)
		{
			Request request = e.Request;
			// The composite is read as holding one DateEntity and one TimeEntity.
			DateEntity date = e.CompositeEntity.Children.OfType<DateEntity>();
			TimeEntity time = e.CompositeEntity.Children.OfType<TimeEntity>();
			// The regex comes from RegexProvider.GetCompiledRegex, and the search is limited to
			// the composite's span of the normalized text.
			Regex r = RegexProvider.GetCompiledRegex(string.Format(iy.cbq(21345), date.Value, time.Value), RegexOptions.IgnoreCase);
			Match match = r.Match(request.NormalizedText, e.CompositeEntity.Index, e.CompositeEntity.Value.Length);
			if (!match.Success)
				return;
			DateTime dateTime;
			// The value and its format are built with the same template: Date is joined with Time,
			// and DateFormat with TimeFormat. Parsing therefore succeeds only when each part
			// follows its own DateTimeUtility format.
			if (!DateTime.TryParseExact(string.Format(iy.cbq(21360), date.Date, time.Time), string.Format(iy.cbq(21360), DateTimeUtility.DateFormat, DateTimeUtility.TimeFormat), CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
				return;
			DateTimeEntity dateTimeEntity = new DateTimeEntity(match.Value, match.Index, dateTime);
			e.Entities.Add(dateTimeEntity);
		}

		public string EntityType
		{
			get
			{
				return iy.cbq(2392);
			}
		}

		public EntityCollection Parse(Request request)
		{
			return new EntityCollection();
		}
	}
}
