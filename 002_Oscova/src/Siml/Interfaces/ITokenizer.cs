/*
 * A tokenizer with a given type and value that turns one list of strings into another.
 */
using System.Collections.Generic;
using Melrono.Bot.Siml.Collections;

namespace Melrono.Bot.Siml.Interfaces
{
    public interface ITokenizer
    {
        TokenizerType Type { get; }
        string Value { get; }

        List<string> Tokenize(List<string> sourceList);
    }
}
