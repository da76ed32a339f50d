// Stand-in for Melrono.VA, the maker's virtual-assistant library, which cannot be had.
// A named variable that holds a list of values.
using System.Collections.Generic;

namespace Melrono.VA.Interfaces
{
    public interface IVariable
    {
        /// <summary>The name under which <see cref="Settings"/> keeps the variable.</summary>
        string Name { get; }

        /// <summary>Get: the last value, or "" when there is none. Set: replaces all values with this one.</summary>
        string Value { get; set; }

        /// <summary>All values, oldest first.</summary>
        List<string> List { get; }

        int Count { get; }

        void Add(string value);

        bool Remove(string value);

        bool Contains(string value);
    }
}
