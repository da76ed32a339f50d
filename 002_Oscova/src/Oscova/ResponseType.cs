namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Represents all avaialble response types.
    /// </summary>
    public sealed class ResponseType
    {
        /// <summary>
        /// The response contains a message to be shown to the user.
        /// </summary>
        public const string Message = "message";

        /// <summary>
        /// The response contains something that is not meant for the end user.
        /// </summary>
        public const string Other = "other";
    }
}
