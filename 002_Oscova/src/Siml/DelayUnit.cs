/*
 * Time units for a delay: seconds, minutes, or hours.
 */
namespace Melrono.Bot.Siml
{
    public enum DelayUnit
    {
        Second,
        Minute,
        Hour
    }
}
