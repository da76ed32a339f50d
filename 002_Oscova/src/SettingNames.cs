/*
 * Gives fixed string keys for settings, so code reads and writes a setting by passing one of these
 * values, and changing a value changes which stored setting is used.
 */
namespace Melrono.Bot
{
    /// <summary>
    /// Names of the settings (variables) that the bots read and write themselves.
    /// </summary>
    public static class SettingNames
    {
        /// <summary>
        /// Name holds "bot" while botname holds "name", so the two are not interchangeable.
        /// </summary>
        public const string Name = "bot";
        public const string DefaultValue = "default";
        public const string UndefinedValue = "undefined";
        public const string PickSeperator = "pickseparator";
        public const string PickLastSeperator = "picklastseparator";
        public const string botid = "botid";
        public const string botname = "name";
        public const string inputText = "input";
        public const string Brainsize = "brainsize";
        public const string Culture = "culture";
        public const string Timezone = "timezone";
        public const string Emotion = "emotion";
        public const string Topic = "topic";
        public const string WordWrap = "wordwrap";
    }
}
