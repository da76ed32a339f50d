/*
 * Maps one name string to another intent name string.
 */
namespace Melrono.Bot.Oscova.Delegates
{
    public delegate string IntentNameProvider(string name);
}
