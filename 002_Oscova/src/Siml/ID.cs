namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Identity of a bot instance (<see cref="SimlBot.MasterId"/>).
    /// </summary>
    internal class ID
    {
        /// <summary>
        /// Nothing is taken from the bot; an ID holds no state.
        /// </summary>
        internal ID(SimlBot bot)
        {
        }
    }
}
