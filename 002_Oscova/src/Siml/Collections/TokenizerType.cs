/*
 * Tokenizer kinds: text, word, or regex based.
 */
namespace Melrono.Bot.Siml.Collections
{
    public enum TokenizerType
    {
        Text,
        Word,
        Regex
    }
}
