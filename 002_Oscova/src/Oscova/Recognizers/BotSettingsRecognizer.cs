using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.VA;
using System;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Recognizers
{
    /// <summary>
    /// Recognizes an variable value stored in <see cref="Oscova.Settings"/> of <see cref="OscovaBot"/> based on 
    /// </summary>
    public class BotSettingsRecognizer : SettingsRecognizer
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="BotSettingsRecognizer"/> class.
        /// </summary>
        public BotSettingsRecognizer() : base(Sys.Bot) { }

        /// <summary>
        /// Gets the settings instance from which an value is recognized.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public override Settings GetSettings(Request request) => request.Bot.Settings;

        /// <summary>
        /// Creates an instance of entity.
        /// </summary>
        /// <param name="match">The match.</param>
        /// <returns></returns>
        public override IEntity CreateEntity(Match match, string variableName)
            => new BotEntity(string.Format("{0}_{1}", EntityType, variableName), match.Value, match.Index);

    }
}
