namespace Melrono.Bot.Oscova.Languages.English
{
    using System.Text.RegularExpressions;
    using Oscova.Interfaces;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Tokenizer language specific for English
    /// </summary>
    public class EnglishTokenizer : ITokenizer
    {
        private string[] _Delimiters;
        private Regex _Regex;

        /// <summary>
        /// Constructor
        /// </summary>
        public EnglishTokenizer()
        {
            Delimiters = new[] { " " };
        }

        /// <summary>
        /// Delimiters used to split words when no regex is given.
        /// </summary>
        public string[] Delimiters
        {
            get => _Delimiters;
            set => _Delimiters = value;
        }

        /// <summary>
        /// Regex break rules when given.
        /// </summary>
        public Regex Regex
        {
            get => _Regex;
            set => _Regex = value;
        }

        /// <summary>
        /// Splits text into words using the regex or the delimiters.
        /// </summary>
        public List<string> Tokenize(string text)
        {
            if(Regex != null)
            {
                // Regex path takes precedence over Delimiters and does not trim, so empty strings
                // from leading or adjacent matches stay in the list.
                return Regex.Split(text).ToList();
            }

            if(!string.IsNullOrEmpty(text)) {
                // Runs of delimiters yield no empty tokens, e.g. "  hi   there " gives ["hi",
                // "there"].
                return new List<string>(text.Trim().Split(Delimiters, System.StringSplitOptions.RemoveEmptyEntries));
            }

            // Null or empty text returns an empty list.
            return new List<string>(new string[] { });
        }
    }
}
