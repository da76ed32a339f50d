namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Represents the list of all response priorities.
    /// </summary>
    public sealed class ResponsePriority
    {
        /// <summary>
        /// Low priority response.
        /// </summary>
        public const string Low = "low";

        /// <summary>
        /// Normal priority response.
        /// </summary>
        public const string Normal = "normal";

        /// <summary>
        /// High priority response.
        /// </summary>
        public const string High = "high";
    }
}
