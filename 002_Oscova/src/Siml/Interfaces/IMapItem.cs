/*
 * One map entry: a content string paired with a value string.
 */
namespace Melrono.Bot.Siml.Interfaces
{
    public interface IMapItem
    {
        string Content { get; set; }
        string Value { get; set; }
    }
}
