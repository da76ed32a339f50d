/*
 * An immutable token that pairs a value and a SearchTokenType with a composite format string, and
 * GetFormatted places any given text at {0}, e.g. format "<{0}>" with "x" gives "<x>".
 */
namespace Melrono.Bot.Siml.Search
{
    public sealed class SearchToken
    {
        private readonly string _mFormat;
        private readonly string _mValue;
        private readonly SearchTokenType _mType;

        public SearchToken(string value, string format, SearchTokenType type)
        {
            _mValue = value;
            _mFormat = format;
            _mType = type;
        }

        private string Format => _mFormat;

        public string GetFormatted(string value)
        {
            // A format without {0} comes back unchanged, and a malformed one makes string.Format
            // throw FormatException.
            return string.Format(Format, value);
        }

        public string Value => _mValue;

        public SearchTokenType Type => _mType;
    }
}
