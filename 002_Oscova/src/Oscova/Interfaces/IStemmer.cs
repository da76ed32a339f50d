/*
 * Reduces a single word to its stem.
 */
namespace Melrono.Bot.Oscova.Interfaces
{
    public interface IStemmer
    {
        string Stem(string word);
    }
}
