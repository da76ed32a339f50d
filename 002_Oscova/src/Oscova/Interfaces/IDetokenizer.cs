/*
 * Joins a sequence of words back into a single string.
 */
using System.Collections.Generic;

namespace Melrono.Bot.Oscova.Interfaces
{
    public interface IDetokenizer
    {
        string Detokenize(IEnumerable<string> words);
    }
}
