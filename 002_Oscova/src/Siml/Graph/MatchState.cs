/*
 * Match states: user input, previous, concept, bot, or none.
 */
namespace Melrono.Bot.Siml.Graph
{
    public enum MatchState
    {
        UserInput,
        Previous,
        Concept,
        None,
        Bot
    }
}
