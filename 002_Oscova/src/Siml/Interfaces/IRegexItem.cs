using System.Text.RegularExpressions;

namespace Melrono.Bot.Siml.Interfaces
{
    public interface IRegexItem
    {
        /// <summary>
        /// Name is read-only, while IsStrict and Regex can both be replaced.
        /// </summary>
        string Name { get; }

        /// <summary>
        ///     Do not treat the underscores and the Parameters as special characters.
        /// </summary>
        bool IsStrict { get; set; }

        /// <summary>
        ///     The regular expression of the item.
        /// </summary>
        Regex Regex { get; set; }
    }
}
