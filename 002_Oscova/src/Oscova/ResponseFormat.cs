namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Represents the list of all available response formats.
    /// </summary>
    public sealed class ResponseFormat
    {
        /// <summary>
        /// The format is plain text.
        /// </summary>
        public const string Plain = "plain";

        /// <summary>
        /// The format is XML text.
        /// </summary>
        public const string Xml = "xml";

        /// <summary>
        /// The format is Markdown formatted text.
        /// </summary>
        public const string Markdown = "markdown";

        /// <summary>
        /// The format is HTML formatted text.
        /// </summary>
        public const string Html = "html";
    }
}
