namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Context log texts and the names of the user settings every user has.
    /// </summary>
    internal static class Constants
    {
        public const string CONSTAN31 = "Context '{0}' removed.";
        public const string CONSTAN33 = "Context '{0}' added.";
        public const string CONSTAN225 = "Context '{0}' expired.";
        public const string CONSTAN380 = "user.id";
        public const string CONSTAN381 = "user.ismain";
        public const string CONSTAN382 = "user.lastinput";
    }
}
