/*
 * Holds one named regular expression. The name is fixed at construction, the Regex can be replaced
 * when a collection overrides it, and IsStrict, false by default, decides whether Normalize uses
 * it.
 */
using System.Text.RegularExpressions;
using Melrono.Bot.Siml.Interfaces;
using Melrono.Utilities;

namespace Melrono.Bot.Siml.Collections
{
    public class RegexItem : IRegexItem
	{
	    private readonly string _name;
        private bool _isStrict;

		public RegexItem(string name, Regex regex)
		{
			_name = name;
            Regex = regex;
            IsStrict = false;
		}

        public string Name
		{
			get { return _name; }
		}

        public bool IsStrict
        {
            get { return _isStrict; }
            set { _isStrict = value; }
        }

        private Regex _regex;
        public Regex Regex
        {
            get { return _regex; }
            set { _regex = value; }
        }
	}
}
