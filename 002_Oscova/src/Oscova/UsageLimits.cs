namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// The limits of the trial licence.
    /// </summary>
    internal static class UsageLimits
    {
        /// <summary>
        /// Users a trial bot may have, main user included.
        /// </summary>
        internal const int TrialUserLimit = 250;

        /// <summary>
        /// Evaluations a trial bot may do: the repo's one limit figure.
        /// </summary>
        internal const int TrialEvaluationLimit = Melrono.Bot.Siml.BotConfiguration.InternalLimit;

        /// <summary>
        /// Non-trial licences are never capped; a trial passes while Count is below 250, so it tops
        /// out at 250 users.
        /// </summary>
        public static bool CanCreateUser(OscovaBot bot) => CanAddUser(bot.Users);

        internal static bool CanAddUser(Collections.BotUserCollection users) => !OscovaBot.License.IsTrial || users.Count < TrialUserLimit;

        /// <summary>
        /// Evaluations follow the same rule: allowed while the count is below the limit.
        /// </summary>
        public static bool CanEvaluate(OscovaBot bot) => !OscovaBot.License.IsTrial || bot.Stats.EvaluationCount < TrialEvaluationLimit;
    }
}
