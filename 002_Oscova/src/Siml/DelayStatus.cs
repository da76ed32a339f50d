/*
 * Lifecycle states of a delay: created, running, and completed.
 */
namespace Melrono.Bot.Siml
{
    public enum DelayStatus
    {
        Created,
        Running,
        Completed
    }
}
