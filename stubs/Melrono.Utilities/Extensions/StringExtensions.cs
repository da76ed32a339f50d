// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Reading a flag from text.
namespace Melrono.Utilities.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// True when the text is "true" in any case (surrounding white space allowed).
        /// </summary>
        public static bool IsTrue(this string value)
        {
            return bool.TryParse(value, out bool result) && result;
        }
    }
}
