/*
 * Extends a bot user with its own user settings and variable settings.
 */
using Melrono.Bot.Oscova;
using Melrono.Bot.Siml;

namespace Melrono.Bot.Common.Interfaces
{
    public interface IBotUserWithSettings : IBotUser
    {
        UserSettings Settings { get; }
        VarSettings Vars { get; }
    }
}
