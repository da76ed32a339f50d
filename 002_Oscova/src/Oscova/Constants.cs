namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Context log texts and the names of the user settings every user has.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Format strings. {0} is the context name.
        /// </summary>
        public const string ContextRemoved = "Context '{0}' removed.";
        public const string ContextAdded = "Context '{0}' added.";
        public const string ContextExpired = "Context '{0}' expired.";
        /// <summary>
        /// Names of the user settings every user has.
        /// </summary>
        public const string UserIdSetting = "user.id";
        public const string UserIsMainSetting = "user.ismain";
        public const string UserLastInputSetting = "user.lastinput";
    }
}
