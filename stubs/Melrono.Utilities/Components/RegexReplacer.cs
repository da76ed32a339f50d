// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Shields regular expression matches from normalising and tokenising, then puts them back.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Melrono.Utilities.Components
{
    /// <summary>
    /// <see cref="Replace"/> swaps every match for a placeholder and remembers the original text; calls add up.
    /// <see cref="Revert"/> puts the originals back wherever their placeholders occur, newest first, so a match that
    /// took in an earlier placeholder comes back whole.
    /// A placeholder is one word of lower-case letters and digits from <see cref="Utility.Text.GetMarker"/>
    /// ("qx", 32 hex digits, "xq"), so the English normaliser and tokeniser pass it unchanged.
    /// </summary>
    public class RegexReplacer
    {
        private readonly List<KeyValuePair<string, string>> originals = new List<KeyValuePair<string, string>>();

        public string Replace(string text, Regex regex)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            return regex.Replace(text, match =>
            {
                string placeholder = Utility.Text.GetMarker();
                originals.Add(new KeyValuePair<string, string>(placeholder, match.Value));
                return placeholder;
            });
        }

        public string Revert(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            for (int i = originals.Count - 1; i >= 0; i--)
            {
                text = text.Replace(originals[i].Key, originals[i].Value, StringComparison.OrdinalIgnoreCase);
            }

            return text;
        }
    }
}
