/*
 * Parameterless check that returns whether something is currently active.
 */
namespace Melrono.Bot.Oscova.Delegates
{
    public delegate bool IsActiveProvider();
}
