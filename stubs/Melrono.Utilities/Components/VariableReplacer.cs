// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Fills variable references in a response text.
using System;
using System.Text.RegularExpressions;

namespace Melrono.Utilities.Components
{
    /// <summary>
    /// A reference is a dollar sign followed by a name: a letter or underscore, then letters, digits, underscores
    /// and hyphens, in parts joined by single dots ("$city", "$sys.date", "$user.name"). A dot that ends a sentence
    /// is not part of the name, and "$5" is not a reference. Each reference is replaced by what the resolver returns
    /// for its name. The replacer keeps no state, so one instance can be shared between threads.
    /// </summary>
    public class VariableReplacer
    {
        private static readonly Regex Reference = new Regex(@"\$([A-Za-z_][A-Za-z0-9_\-]*(?:\.[A-Za-z0-9_\-]+)*)", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public string Replace(string text, Func<string, string> variableResolver)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            return Reference.Replace(text, match => variableResolver(match.Groups[1].Value) ?? string.Empty);
        }
    }
}
