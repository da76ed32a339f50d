/*
 * Builds Regex objects, adding RegexOptions.Compiled unless the global TryCompiling switch, which
 * is on by default, is turned off.
 */
using System.Text.RegularExpressions;

namespace Melrono.Bot.Common
{
    public static class RegexProvider
    {
        public static bool TryCompiling { get; set; }

        static RegexProvider()
        {
            TryCompiling = true;
        }

        public static Regex GetCompiledRegex(string pattern, RegexOptions options)
        {
            if (TryCompiling)
            {
                var result = new Regex(pattern, options | RegexOptions.Compiled);
                // A throwaway match on a one-character input runs the new regex once before it is
                // handed out; its result is ignored.
                result.Match("0");
                return result;
            }
            return new Regex(pattern, options);
        }

        public static Regex GetCompiledRegex(string pattern)
        {
            return GetCompiledRegex(pattern, RegexOptions.None);
        }
    }
}
