// Stand-in for Melrono.VA, the maker's virtual-assistant library, which cannot be had.
// A named collection of variables; names are compared ignoring case.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Melrono.VA.Interfaces;

namespace Melrono.VA
{
    public class Settings
    {
        private readonly Dictionary<string, IVariable> variables = new Dictionary<string, IVariable>(StringComparer.OrdinalIgnoreCase);

        /// <param name="name">Name of the settings (it names their XML element).</param>
        /// <param name="settingsNode">Name of the settings node; kept by the original library, read by no one here.</param>
        protected Settings(string name, string settingsNode)
        {
            Name = name;
            Variables = new ReadOnlyDictionary<string, IVariable>(variables);
        }

        public string Name { get; }

        /// <summary>
        /// Read-only view of the variables by name.
        /// </summary>
        public IDictionary<string, IVariable> Variables { get; }

        /// <summary>
        /// The variable of that name; an empty one is created and kept if there is none yet.
        /// </summary>
        public IVariable this[string name]
        {
            get
            {
                lock (variables)
                {
                    if (!variables.TryGetValue(name, out IVariable variable))
                    {
                        variable = new Variable(name);
                        variables.Add(name, variable);
                    }

                    return variable;
                }
            }
        }

        /// <summary>
        /// The variable's value, or "" when there is no such variable.
        /// </summary>
        public virtual string GetValue(string variableName)
        {
            return TryGetValue(variableName, out string value) ? value : string.Empty;
        }

        public bool TryGetValue(string variableName, out string value)
        {
            IVariable variable;
            lock (variables)
            {
                variables.TryGetValue(variableName, out variable);
            }

            value = variable?.Value;
            return variable != null;
        }

        public bool Contains(string variableName)
        {
            lock (variables)
            {
                return variables.ContainsKey(variableName);
            }
        }

        /// <summary>
        /// Adds the variable, replacing one of the same name.
        /// </summary>
        public void Add(IVariable variable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }

            lock (variables)
            {
                variables[variable.Name] = variable;
            }
        }

        /// <summary>
        /// Adds a computed variable whose value is read from the provider each time, replacing one of the same name.
        /// </summary>
        public void Add(string variableName, Func<string> valueProvider)
        {
            Add(new ComputedVariable(variableName, valueProvider));
        }

        public bool Remove(string variableName)
        {
            lock (variables)
            {
                return variables.Remove(variableName);
            }
        }

        public void Clear()
        {
            lock (variables)
            {
                variables.Clear();
            }
        }

        /// <summary>
        /// Copies the variables of <paramref name="source"/> into these settings, replacing those of the same name.
        /// Stored variables are copied, so later changes on either side do not reach the other.
        /// </summary>
        public void Load(Settings source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            List<IVariable> copies = new List<IVariable>();
            lock (source.variables)
            {
                foreach (IVariable variable in source.variables.Values)
                {
                    if (variable is ComputedVariable)
                    {
                        copies.Add(variable);
                        continue;
                    }

                    var copy = new Variable(variable.Name);
                    copy.List.AddRange(variable.List);
                    copies.Add(copy);
                }
            }

            foreach (IVariable copy in copies)
            {
                Add(copy);
            }
        }
    }
}
