/*
 * Keeps a bot's named regular expressions, keyed without regard to case, and uses the strict ones
 * to shield matched text in a message. Markup entries and the name-and-regex Add are subject to
 * the configured switch and limit. GetRegex looks in the parent bot first when parent regexes are
 * enabled. Normalize swaps each strict match for a fresh marker and records it, and Denormalize
 * puts the recorded text back, so both calls must use the same RegexNormalized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Melrono.Bot.Common;
using Melrono.Bot.Siml.Classes;
using Melrono.Bot.Siml.Helper;
using Melrono.Bot.Siml.Interfaces;
using Melrono.Utilities;
using Melrono.Utilities.Extensions;

namespace Melrono.Bot.Siml.Collections
{
	public class RegexCollection : ICollection<IRegexItem>
	{
		private readonly Dictionary<string, IRegexItem> _items;
        internal SimlBot MainBot;
        /// <summary>
        /// GetRegex returns this for unknown names, so callers get a regex instead of null.
        /// </summary>
        public static Regex NoRegex { get; set; }
        
        static RegexCollection()
        {
            NoRegex = RegexProvider.GetCompiledRegex(@"\b(nohting|force_no_match|xxxxx)\b", RegexOptions.IgnoreCase);
        }

        public RegexCollection(SimlBot bot)
		{
			_items = new Dictionary<string, IRegexItem>(StringComparer.OrdinalIgnoreCase);
			MainBot = bot;
			IsOverridable = false;
		}

		private bool AllowRegex()
		{
            bool hasAdditionalRegex = _items.Count < MainBot.Configuration.RegexLimit;
            bool allowRegex = MainBot.Configuration.AllowRegex;
            return hasAdditionalRegex && allowRegex;
		}

		private bool _overridable;
		public bool IsOverridable
		{
			get { return _overridable; }
			set { _overridable = value; }
		}

		public void Add(XElement regexElement)
		{
			try
			{
				if (!AllowRegex()) return;
				XAttribute nameAttribute = regexElement.Attribute(SimlNames.Name);
				XAttribute strictAttr = regexElement.Attribute(SimlNames.Strict);
				if ((nameAttribute != null))
				{
					string name = nameAttribute.Value;
				    Regex regex;
					// Elements whose regex cannot be built are skipped.
					if (HelperUtility.GetRegex(regexElement, out regex))
					{
						if ((this._items.ContainsKey(name)))
						{
							// Overriding replaces only the Regex: the existing item keeps its
							// IsStrict value, and the strict attribute is ignored.
							if (IsOverridable)
							{
								this._items[name].Regex = regex;
							}
						}
						else
						{							
							var regexItem = new RegexItem(name, regex);
						    if (strictAttr != null)
						    {
						        bool strictBool;
						        // Accepts true or false in any letter case; any other text leaves
						        // the item non-strict.
						        if (bool.TryParse(strictAttr.Value, out strictBool))
						        {
						            regexItem.IsStrict = strictBool;
						        }
						    }
						    _items.Add(name, regexItem);
						}
					}
				}
			}
			catch (Exception ex)
			{
                SimlBot.Logger.Error(ex);
			}
		}

		public void Add(string regexName, Regex regex)
		{
			if (!AllowRegex()) return;
			// Throws on a duplicate name, but returns quietly when regexes are disabled or the
			// limit is reached.
			_items.Add(regexName, new RegexItem(regexName, regex));
		}

		public Regex GetRegex(string regexName)
		{
		    // The parent is checked first, so a parent regex hides a local one with the same name.
		    if (MainBot.HasParent)
		    {
		        if (MainBot.Configuration.UseParentRegex)
		        {
		            if (MainBot.Parent.RegularExpressions.Contains(regexName))
		            {
		                return MainBot.Parent.RegularExpressions.GetRegex(regexName);
		            }
		        }
		    }
			IRegexItem iri;
			if (_items.TryGetValue(regexName, out iri))
			{
				return iri.Regex;
			}
      return NoRegex;
		}

		public bool Contains(string regexName)
		{
			return _items.ContainsKey(regexName);
		}

		public IRegexItem this[string name]
		{
			get
			{
				if (Contains(name))
				{
					return _items[name];
				}
				return null;
			}
		}

		public RegexNormalized Normalize(string message)
		{
			var normalized = new RegexNormalized(message);
			StringBuilder sb = new StringBuilder(message);
			foreach (var item in _items.Keys)
			{
				IRegexItem regexItem = _items[item];

				//APPLY STRICT RULE

				if (regexItem.IsStrict)
				{
					// Only strict items take part, and each one runs on the text already changed
					// by earlier items.
					var matches = regexItem.Regex.Matches(sb.ToString());
					// Matches are replaced from last to first so the indexes of earlier matches
					// stay valid. For example, in "call 555 or 777" with \d+, 777 at index 12 is
					// replaced before 555 at index 5.
					for (int i = matches.Count - 1; i >= 0; i--)
					{
						var match = matches[i];
						// Each match gets its own marker, which keys the original text in
						// Normalizations.
						string marker = Utility.Text.GetMarker();
						string matchValue = match.Value;
						sb.Remove(match.Index,match.Length);
						sb.Insert(match.Index, marker);
						normalized.Normalizations.Add(marker, matchValue);
					}
				}
			}
			normalized.NormalizedMessage = sb.ToString();
			return normalized;
		}

		public string Denormalize(RegexNormalized normalizedRegex, string message)
		{
			string result = message;
			foreach (string normItem in normalizedRegex.Normalizations.Keys)
			{
				// Every occurrence of each marker is replaced, so a marker that appears twice in
				// the reply restores the text both times.
				result = result.Replace(normItem, normalizedRegex.Normalizations[normItem]);
			}
			return result;
		}

		public void Add(IRegexItem item)
		{
			_items.Add(item.Name, item);
		}

		public void Clear()
		{
			_items.Clear();
		}

		public bool Contains(IRegexItem item)
		{
			return _items.ContainsValue(item);
		}

		public void CopyTo(IRegexItem[] array, int arrayIndex)
		{
			_items.Values.CopyTo(array, arrayIndex);
		}

		public bool Remove(IRegexItem item)
		{
			return _items.Remove(item.Name);
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public IEnumerator<IRegexItem> GetEnumerator()
		{
			return _items.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
