/*
 * Returns a similarity score between a source word and a target word as a double.
 */
namespace Melrono.Bot.Oscova.Interfaces
{
    public interface ILexicalDatabase
    {
        double GetWordSimilarity(string sourceWord, string targetWord);
    }
}
