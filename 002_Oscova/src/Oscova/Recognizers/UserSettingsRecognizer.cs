using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.VA;
using System;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Recognizers
{
    /// <summary>
    /// Recognizes an variable value stored in <see cref="User.Settings" /> instance available in the <see cref="Oscova.Request" /> of <see cref="OscovaBot"/> based on 
    /// </summary>
    public class UserSettingsRecognizer : SettingsRecognizer
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSettingsRecognizer" /> class.
        /// </summary>
        public UserSettingsRecognizer() : base(Sys.User) { }

        /// <summary>
        /// Creates an instance of entity.
        /// </summary>
        /// <param name="match">The match.</param>
        /// <returns></returns>
        public override IEntity CreateEntity(Match match, string variableName)
            => new UserEntity(string.Format("{0}_{1}", EntityType, variableName), match.Value, match.Index);

        /// <summary>
        /// Values come from the requesting user's settings, so each user matches only their own
        /// stored values. Entities are typed "{EntityType}_{variableName}".
        /// </summary>
        public override Settings GetSettings(Request request) => request.User.Settings;
    }
}
