using System;

namespace Melrono.Bot.Oscova.Exceptions
{
    /// <summary>
    /// Thrown when two intents have the same name.
    /// </summary>
    public class NameConflictException : Exception
    {
        /// <summary>
        /// Offers only a message constructor, so no inner exception can be attached.
        /// </summary>
        public NameConflictException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when training data was made by another version of Oscova.
    /// </summary>
    public class UnsupportedVersionException : Exception
    {
        public UnsupportedVersionException(string message) : base(message)
        {
        }
    }
}
