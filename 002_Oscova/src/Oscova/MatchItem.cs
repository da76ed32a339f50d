/*
 * Holds one matched piece of text and its start index, built from a value and index or from a
 * regex Capture's Value and Index.
 */
using System;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova
{
    public class MatchItem
    {
        private string _value;
        private string _reference;
        private readonly int _index;

        public MatchItem(string value, int index)
        {
            Value = value;
            Reference = value;
            _index = index; 
        }

        public MatchItem(Capture match)
        {
            Value = match.Value;
            Reference = match.Value;
            _index = match.Index;
        }

        public string Value { get => _value; set => _value = value; }
        public string Reference { get => _reference; set => _reference = value; }
        public int Index { get => _index; }

        /// <summary>
        /// Follows the current Value rather than the originally matched text, so reassigning Value
        /// changes it.
        /// </summary>
        public int Length => Value.Length;
    }
}
