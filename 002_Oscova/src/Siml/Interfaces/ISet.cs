/*
 * A named set of values; GetValues and Contains take an optional parameter that defaults to empty.
 */
using System.Collections.Generic;

namespace Melrono.Bot.Siml.Interfaces
{
    public interface ISet
    {
        string Name { get; }
        IEnumerable<string> GetValues(string parameter = "");
        bool Contains(string value, string parameter = "");
    }
}
