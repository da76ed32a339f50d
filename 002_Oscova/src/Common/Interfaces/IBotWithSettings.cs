/*
 * A bot with bot settings, default user settings, and a main user whose type parameter is
 * covariant.
 */
using Melrono.Bot.Siml;

namespace Melrono.Bot.Common.Interfaces
{
    public interface IBotWithSettings<out TBotUser> : IBot where TBotUser : IBotUserWithSettings
    {
        BotSettings Settings { get; }
        UserSettings DefaultUserSettings { get; }
        TBotUser MainUser { get; }
    }
}
