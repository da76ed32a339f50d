/*
 * Ways a filter matches: by word, by text, or by regular expression.
 */
namespace Melrono.Bot.Common.Collections
{
    public enum FilterType
    {
        Word,
        Text,
        Regex
    }
}
