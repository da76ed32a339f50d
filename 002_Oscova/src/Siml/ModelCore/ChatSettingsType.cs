/*
 * Declares the kinds of chat settings, of which User is the only one.
 */
namespace Melrono.Bot.Siml.ModelCore
{
    public enum ChatSettingsType
    {
        User
    }
}
