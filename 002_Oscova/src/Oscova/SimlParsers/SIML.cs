namespace Melrono.Bot.Oscova.SimlParsers
{
    /// <summary>
    /// Attribute names read by the intent parsers.
    /// </summary>
    internal static class SIML
    {
        /// <summary>
        /// These names convert to XName without a namespace, so they match only attributes that
        /// have no namespace.
        /// </summary>
        public const string Expression = "expression";
        public const string Text = "text";
        public const string Type = "type";

        /// <summary>
        /// The message a prompt gives when its entity is missing.
        /// </summary>
        public const string Message = "message";
    }
}
