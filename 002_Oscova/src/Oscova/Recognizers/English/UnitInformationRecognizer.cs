/*
 * Builds information-size entities from a composite event, not from Parse, which always returns an
 * empty collection. The constructor registers a composite type made of a Number and a
 * UnitInformationName and subscribes to CompositeEntityCreated. When a composite of that type is
 * built, the handler takes the number child and the unit-name child. It then looks for the number
 * text, spaces and the unit text within the composite's span of the normalized text. On success it
 * adds a UnitInformationEntity to the event's entity list.
 */
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Events;
using Melrono.Bot.Oscova.Interfaces;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    /// <summary>
    /// Recognizes UnitInformationEntity from input.
    /// </summary>

    public class UnitInformationRecognizer : IEntityRecognizer
    {
        /// <summary>
        /// The same name registers the composite and filters events, so the two always agree.
        /// </summary>
        private static string CompositeType => $"{nameof(UnitInformationEntity)}.Type:{nameof(UnitInformationRecognizer)}";

        public UnitInformationRecognizer(OscovaBot bot)
        {
            bot.CreateCompositeType(CompositeType, new string[] { Sys.Number, Sys.UnitInformationName }, 2);
            bot.Recognizers.CompositeEntityCreated += (s, e) =>
            {
                // Events for other composite types are ignored.
                if (e.CompositeEntity.Type == CompositeType)
                    OnEntityCreated(e);
            };
        }

        private static void OnEntityCreated(CompositeEntityCreatedEventArgs args)
        {
            ICompositeEntity compositeEntity = args.CompositeEntity;
            Request request = args.Request;

            var numberEntity = compositeEntity.Children.OfType<NumberEntity>();
            var unitInformationNameEntity = compositeEntity.Children.OfType<UnitInformationNameEntity>();

            // One or more literal spaces must separate the number text from the unit text.
            Regex regex = new Regex($"{numberEntity.Value}[ ]+{unitInformationNameEntity.Value}");
            // The search starts at the composite's index and covers only its length.
            Match match = regex.Match(request.NormalizedText, compositeEntity.Index, compositeEntity.Value.Length);

            if (match.Success)
            {
                var unitInformationEntity = new UnitInformationEntity()
                {
                    Value = match.Value,
                    Amount = numberEntity.Number,
                    Unit = unitInformationNameEntity.Unit,
                    Index = match.Index,
                };

                args.Entities.Add(unitInformationEntity);
            }
        }

        /// <summary>
        /// Gets the entity type.
        /// </summary>

        public string EntityType => Sys.UnitInformation;

        /// <summary>
        /// Extracts entity from input.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>

        public EntityCollection Parse(Request request)
        {
            return new EntityCollection();
        }
    }
}
