/*
 * Search token kinds: words, priority words, chunk front and back words, regex, and set.
 */
namespace Melrono.Bot.Siml.Search
{
    public enum SearchTokenType
    {
        Word,
        PriorityWord,
        ChunkFrontWord,
        ChunkBackWord,
        Regex,
        Set
    }
}
