/*
 * Profile values: Classic, Modern, and Unknown.
 */
namespace Melrono.Bot.Common
{
    public enum SimlProfile
    {
        Classic,
        Modern,
        Unknown
    }
}
