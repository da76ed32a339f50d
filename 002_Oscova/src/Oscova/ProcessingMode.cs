/*
 * Two processing modes: Standard and Deep.
 */
namespace Melrono.Bot.Oscova
{
    public enum ProcessingMode
    {
        Standard,
        Deep
    }
}
