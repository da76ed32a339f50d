using System;

namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// Contains the token.
    /// </summary>
    internal sealed class ExpressToken
    {
        /// <summary>
        /// Contains the type name.
        /// </summary>
        private string _typeName;
        /// <summary>
        /// Contains whether it is promptable.
        /// </summary>
        private bool _isPromptable;
        /// <summary>
        /// The format string.
        /// </summary>
        private string _formatString;
        /// <summary>
        /// Contains the value.
        /// </summary>
        private readonly string _value;
        /// <summary>
        /// Contains the type.
        /// </summary>
        private readonly ExpressTokenType _tokenType;

        /// <summary>
        /// Initializes a new instance of <see cref="ExpressToken"/>.
        /// </summary>
        /// <param name="value">The token.</param>
        /// <param name="tokenType">The token type.</param>
        public ExpressToken(string value, ExpressTokenType tokenType)
        {
            _value = value;
            _tokenType = tokenType;
        }

        /// <summary>
        /// Gets or sets the type name.
        /// </summary>
        public string TypeName
        {
            get { return _typeName; }
            // Only code in this assembly can set the type name.
            internal set { _typeName = value; }
        }
        /// <summary>
        /// Gets or sets whether it is promptable.
        /// </summary>
        public bool IsPromptable
        {
            get { return _isPromptable; }
            set { _isPromptable = value; }
        }
        /// <summary>
        /// Gets or sets the format string.
        /// </summary>
        public string FormatString
        {
            get { return _formatString; }
            set { _formatString = value; }
        }
        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value => _value;
        /// <summary>
        /// Gets the expression token type.
        /// </summary>
        public ExpressTokenType Type => _tokenType;

        /// <summary>
        /// Restores the string to it's original state.
        /// </summary>
        /// <returns></returns>
        public string Restore()
        {
            // Restores the stored token value; the overload below can wrap any other string in the
            // same format.
            return Restore(Value);
        }

        /// <summary>
        /// Restores the string to it's original state.
        /// </summary>
        /// <param name="value">The string value to restore.</param>
        /// <returns></returns>
        public string Restore(string value)
        {
            // FormatString stays null until it is set, and string.Format throws
            // ArgumentNullException in that case. The value fills placeholder {0}, so a format of
            // "<{0}>" with value "abc" gives "<abc>". A format that refers to {1} or higher throws
            // FormatException, and literal braces must be doubled.
            return string.Format(FormatString, value);
        }
    }
}
