namespace Melrono.Bot.Common.Interfaces
{
    /// <summary>
    /// The minimal bot contract: only a string ID is required.
    /// </summary>
    public interface IBot
    {
        /// <summary>
        /// String identification of the bot.
        /// </summary>
        string ID { get; }
    }
}
