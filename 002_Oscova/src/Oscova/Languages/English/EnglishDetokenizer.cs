/*
 * Rebuilds text from a sequence of words by joining them with single spaces; an empty sequence
 * gives an empty string.
 */
using Melrono.Bot.Oscova.Interfaces;
using System.Collections.Generic;

namespace Melrono.Bot.Oscova.Languages.English
{
    public class EnglishDetokenizer : IDetokenizer
    {
        public string Detokenize(IEnumerable<string> words)
        {
            return string.Join(" ", words);
        }
    }
}
