/*
 * Kinds of change to a map: add, remove, reset, and replace.
 */
namespace Melrono.Bot.Siml.Events
{
    public enum MapChangedAction
    {
        Add,
        Remove,
        Reset,
        Replace
    }
}
