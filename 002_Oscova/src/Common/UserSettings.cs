using System;
using Melrono.Bot.Common.Interfaces;
using Melrono.Bot.Siml;
using Melrono.Bot.Siml.ModelCore;

namespace Melrono.Bot.Common
{
    /// <summary>
    /// Provides settings that are  controlled by the Siml elements. Unlimited number of settings can be defined by
    /// developers using this.
    /// </summary>
    /// <remarks>This class provides a layer for settings that are user specific and are not shared between the users.
    /// <para>The keys that are mapped using <see cref="SimlTags.Set"/> tag such that the setting target is <b>User</b> stored
    /// here.</para></remarks>
    public class UserSettings : CommonSettings
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSettings"/> class.
        /// </summary>
        public UserSettings() : base(ChatSettingsType.User.ToString().ToLower(), ChatSettingsType.User.ToString().ToLower())
        { }

        #endregion
    }
}
