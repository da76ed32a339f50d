// Stand-in for Melrono.VA, the maker's virtual-assistant library, which cannot be had.
// A stored variable, and the computed kind behind Settings.Add(name, provider).
using System;
using System.Collections.Generic;
using Melrono.VA.Interfaces;

namespace Melrono.VA
{
    public class Variable : IVariable
    {
        public Variable(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            List = new List<string>();
        }

        public string Name { get; }

        public string Value
        {
            get
            {
                return List.Count > 0 ? List[List.Count - 1] : string.Empty;
            }
            set
            {
                List.Clear();
                List.Add(value);
            }
        }

        public List<string> List { get; }

        public int Count => List.Count;

        public void Add(string value)
        {
            List.Add(value);
        }

        /// <summary>
        /// Removes every occurrence of the value; true if there was one.
        /// </summary>
        public bool Remove(string value)
        {
            return List.RemoveAll(v => v == value) > 0;
        }

        public bool Contains(string value)
        {
            return List.Contains(value);
        }
    }

    /// <summary>
    /// A read-only variable whose single value comes from a provider on every read.
    /// Setting, adding and removing values have no effect.
    /// </summary>
    internal sealed class ComputedVariable : IVariable
    {
        private readonly Func<string> provider;

        public ComputedVariable(string name, Func<string> provider)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            this.provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        public string Name { get; }

        public string Value
        {
            get { return provider() ?? string.Empty; }
            set { }
        }

        public List<string> List => new List<string> { Value };

        public int Count => 1;

        public void Add(string value)
        {
        }

        public bool Remove(string value)
        {
            return false;
        }

        public bool Contains(string value)
        {
            return Value == value;
        }
    }
}
