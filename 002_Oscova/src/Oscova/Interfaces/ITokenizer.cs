/*
 * Splits a text string into a list of tokens.
 */
using System.Collections.Generic;

namespace Melrono.Bot.Oscova.Interfaces
{
    public interface ITokenizer
    {
        List<string> Tokenize(string text);
    }
}
