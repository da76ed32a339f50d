using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Siml.Interfaces;
using Melrono.Utilities;
using Melrono.Utilities.Extensions;

namespace Melrono.Bot.Siml.Collections
{
    /// <summary>
    /// A generic object collection of SIML sets.
    /// </summary>
    public class SetCollection : ICollection<ISet>
    {
        private readonly Dictionary<string, ISet> _items;
        private readonly SimlBot _bot;
        private readonly bool _isOverridable;

        /// <summary>
        /// Initializes an empty instance of the <see cref="SetCollection"/> class.
        /// </summary>
        /// <param name="bot">The main bot.</param>
        public SetCollection(SimlBot bot)
        {
            _bot = bot;
            _isOverridable = false;
            _items = new Dictionary<string, ISet>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the string that matches in a set.
        /// </summary>
        /// <param name="request">The chat request.</param>
        /// <param name="setName">The name of the set.</param>
        /// <param name="sentence">The sentence.</param>
        /// <param name="looseSearch">if set to <c>true</c> [loose search]. Default is false. This will match partial strings.</param>
        /// <returns>System.String.</returns>
        public string GetMatchString(ChatRequest request, string setName, string sentence, bool looseSearch = false)
        {
            var retval = string.Empty;
            // Runs once: every path either breaks or returns.
            while (true)
            {
                // Only the part before ':' is checked against the parent. The full name goes to
                // the parent, which splits it again. When the parent holds the set, its answer is
                // returned even if a local set of that name exists.
                if (_bot.HasParent && (_bot.Configuration.UseParentSets && _bot.Parent.Sets.Contains(setName.Split(':')[0])))
                {
                    return _bot.Parent.Sets.GetMatchString(request, setName, sentence, looseSearch);
                }

                var allWords = Utility.Text.GetWords(sentence);
                // Accepts "name:parameter", e.g. "colors:en" gives key "colors" and parameter
                // "en". Parts after a second colon are ignored. Without a colon the parameter is
                // empty.
                var names = setName.Split(':');
                var key = setName;
                var parameter = string.Empty;
                if (names.Length > 1)
                {
                    key = names[0];
                    parameter = names[1];
                }

                ISet set;
                // An unknown set or a sentence with no words gives an empty string.
                if (_items.TryGetValue(key, out set) && allWords.Any())
                {
                    var randomSet = set as RandomSetItem;
                    // The owner is assigned before any Contains call on the set.
                    if (randomSet != null) randomSet.Owner = request.User;
                    var result = string.Empty;

                    if (looseSearch)
                    {
                        while (true)
                        {
                            foreach (var word in allWords)
                            {
                                // Tests growing prefixes: "dark red car" tries "dark", "dark red",
                                // "dark red car". A later hit overwrites retval, so the longest
                                // matching prefix wins.
                                result = !string.IsNullOrEmpty(result) ? string.Join(" ", result, word) : word;
                                if (set.Contains(result, parameter))
                                {
                                    retval = result;
                                }
                            }

                            // When no prefix matches, the first word is dropped and the prefixes
                            // are tried again. This lets "a dark red" find "dark red". The loop
                            // ends at the first start position that matches, or once no words
                            // remain.
                            if (string.IsNullOrEmpty(retval) && allWords.Length > 0)
                            {
                                result = string.Empty;
                                allWords = allWords.RemoveAt(0);
                                continue;
                            }

                            break;
                        }
                    }
                    else
                    {
                        // Only prefixes starting at the first word are tried here.
                        foreach (var word in allWords)
                        {
                            result = !string.IsNullOrEmpty(result) ? string.Join(" ", result, word) : word;
                            if (set.Contains(result, parameter))
                            {
                                retval = result;
                            }
                        }
                    }
                }

                break;
            }
            

            return retval;
        }

        /// <summary>
        /// Returns <value>true</value> if this set can be overridden by another child set of the same name existing in a parent bot.
        /// </summary>
        /// <value><c>true</c> if this instance is overridable; otherwise, <c>false</c>.</value>
        public bool IsOverridable => _isOverridable;

        /// <summary>
        /// Adds the set element.
        /// </summary>
        /// <param name="setElement">The set element.</param>
        public void Add(XElement setElement)
        {
            if (!CanSetBeAdded())
            {
                return;
            }

            // Sets without a name are ignored.
            if (setElement.Attribute("name") == null)
            {
                return;
            }

            var name = setElement.Attribute("name");
            // Runs once: every path returns.
            while (true)
            {
                if (name == null)
                {
                    return;
                }

                var set = new SetItem(name.Value);
                var firstItem = setElement.Element("item");
                // When item children exist, the element's own text is not read.
                if (firstItem != null)
                {
                    foreach (var item in setElement.Elements("item"))
                    {
                        set.Add(item.Value);
                    }
                }
                else
                {
                    var value = setElement.Value;
                    // Text with commas is split into entries. Otherwise the whole trimmed text is
                    // a single entry. Blank text still registers a set, with no entries.
                    if (setElement.Value.Contains(","))
                    {
                        // parse the value (comma separated)
                        foreach (var s in Utility.Text.GetCommaSeparatedValues(value))
                        {
                            set.Add(s);
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(value))
                    {
                        set.Add(value.Trim());
                    }
                }


                // _isOverridable is only ever false, so the first definition of a set name is kept
                // and later ones are dropped.
                if (_items.ContainsKey(set.Name))
                {
                    if (IsOverridable)
                    {
                        _items[set.Name] = set;
                    }
                }
                else
                {
                    // Add(ISet) throws on a duplicate name, which the check above rules out.
                    Add(set);
                }

                return;
            }
        }

        /// <summary>
        /// Sets a normal named set.
        /// </summary>
        /// <param name="setName">Name of the set.</param>
        /// <param name="words">The words.</param>
        public void Add(string setName, IEnumerable<string> words)
        {
            if (!CanSetBeAdded())
            {
                return;
            }

            // An existing name is left as it is. The words are not merged into it.
            if (_items.ContainsKey(setName)) return;
            var set = new SetItem(setName);
            set.AddRange(words);
            _items.Add(set.Name, set);
        }

        /// <summary>
        /// Sets a normal named set from an enumerator.
        /// </summary>
        /// <typeparam name="T">Generic struct.</typeparam>
        /// <param name="setName">Name of the set.</param>
        public void Add<T>(string setName = "") where T : struct
        {
            // An empty name defaults to the enum type name, e.g. Add<DayOfWeek>() creates
            // "DayOfWeek" holding "Sunday" through "Saturday".
            if (setName == string.Empty)
            {
                setName = typeof (T).Name;
            }

            var words = Enum.GetValues(typeof (T)).Cast<T>().Select(s => s.ToString()).ToList();
            Add(setName, words);
        }

        /// <summary>
        /// Adds a set item into the collection.
        /// </summary>
        /// <param name="setItem">The set item.</param>
        public void Add(ISet setItem)
        {
            // Skips the limit check, and a duplicate name, in any letter case, throws
            // ArgumentException.
            _items.Add(setItem.Name, setItem);
        }

        /// <summary>
        /// Returns <value>true</value> if the set exists in the bot and is readable.
        /// </summary>
        /// <param name="setName">Name of the set.</param>
        /// <returns>System.Boolean.</returns>
        public bool Contains(string setName)
        {
            return _items.ContainsKey(setName);
        }

        /// <summary>
        /// Tries to get the set.
        /// </summary>
        /// <param name="setName">Name of the set.</param>
        /// <param name="outValueSet">The output value set.</param>
        /// <returns>System.Boolean.</returns>
        public bool TryGetValue(string setName, out ISet outValueSet)
        {
            if (_items.TryGetValue(setName, out outValueSet))
            {
                return true;
            }

            outValueSet = null;
            return false;
        }

        /// <summary>
        /// Returns <value>true</value> if any set, regardless of name, contains the specified word.
        /// </summary>
        /// <param name="word">The word</param>
        /// <returns>System.Boolean.</returns>
        public bool ContainsWord(string word)
        {
            return this.Any(s => s.Contains(word));
        }

        /// <summary>
        /// Returns <value>true</value> if any set, regardless of name, contains the specified word.
        /// </summary>
        /// <param name="word">The word</param>
        /// <param name="setName">Name of the set.</param>
        /// <returns>System.Boolean.</returns>
        public bool ContainsWord(string word, out string setName)
        {
            // Reports the first matching set in enumeration order.
            foreach (var set in this.Where(set => set.Contains(word)))
            {
                setName = set.Name;
                return true;
            }

            setName = null;
            return false;
        }

        /// <summary>
        /// Gets the <see cref="ISet"/> with the specified name.
        /// </summary>
        /// <param name="name">The name of the set.</param>
        /// <returns>ISet.</returns>
        public ISet this[string name] => _items.Get(name);

        /// <summary>
        /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <exception cref="System.NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only. </exception>
        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1"/> contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <returns>true if item is found in the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false.</returns>
        public bool Contains(ISet item)
        {
            return _items.ContainsValue(item);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(ISet[] array, int arrayIndex)
        {
            _items.Values.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <param name="item">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <returns>true if item was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false. This method also returns false if item is not found in the original <see cref="T:System.Collections.Generic.ICollection`1"/>.</returns>
        /// <exception cref="System.NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.</exception>
        public bool Remove(ISet item)
        {
            return _items.Remove(item.Name);
        }

        /// <summary>
        /// Removes the specified set by removing the first occurrence of the it.
        /// </summary>
        /// <param name="setName">The name of the set.</param>
        /// <returns>true if item was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false. This method also returns false if item is not found in the original <see cref="T:System.Collections.Generic.ICollection`1"/>.</returns>
        public bool Remove(string setName)
        {
            return _items.Remove(setName);
        }

        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <returns>The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.</returns>
        public int Count => _items.Count;

        /// <summary>
        /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
        /// </summary>
        /// <returns>true if the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only; otherwise, false.</returns>
        public bool IsReadOnly => false;

        /// <summary>
        /// Gets an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.</returns>
        public IEnumerator<ISet> GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        /// <returns>XDocument.</returns>
        public XDocument GetDocument()
        {
            var xdocument = new XDocument(new XElement("sets"));

            foreach (var set in this)
            {
                // Sets implementing IVolatile are not written to the document.
                if (set is IVolatile)
                {
                    continue;
                }

                // Create a set element
                var setElement = new XElement("set");
                setElement.Add(new XAttribute("name", set.Name));
                foreach (var s in set.GetValues())
                {
                    // add each item of the set into the file
                    var e = new XElement("item", s);
                    setElement.Add(e);
                }

                xdocument.Root?.Add(setElement);
            }

            return xdocument;
        }

        private bool CanSetBeAdded()
        {
            // The limit counts sets already held. With SetLimit 50 and 50 sets, both Add(XElement)
            // and Add(string, words) do nothing. Add(ISet) does not check this limit.
            return _items.Count < _bot.Configuration.SetLimit && _bot.Configuration.AllowSets;
        }
    }
}
