/*
 * Result states: normal, timed out, or empty.
 */
namespace Melrono.Bot.Siml.Classes.Deprecated
{
    public enum ResultType
    {
        Normal,
        Timedout,
        Empty
    }
}
