using Melrono.Bot.Common;
using Melrono.Utilities;

namespace Melrono.Bot.Siml
{
    internal static class ReadTimeHelper
    {
        private const double WordsPerMinute = 200;

        /// <summary>
        /// Milliseconds a reader needs for the user's last message (the <see cref="SettingNames.inputText"/> setting).
        /// </summary>
        internal static double GetReadTime(UserSettings settings)
        {
            // For example, 10 words take 10 * 60000 / 200 = 3000 ms.
            return Utility.Text.GetWords(settings.GetValue(SettingNames.inputText)).Length * 60000 / WordsPerMinute;
        }
    }
}
