/*
 * Formats a suggestion as a string.
 */
namespace Melrono.Bot.Siml.Interfaces
{
    public interface ISuggestionFormatter
    {
        string Format(Collections.Suggestion suggestion);
    }
}
