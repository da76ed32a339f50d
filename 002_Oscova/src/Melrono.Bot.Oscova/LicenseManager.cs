using Melrono.Bot.Utilities;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Holds the licence under which the product runs. A product that has not been activated runs as a trial.
    /// </summary>
    internal class LicenseManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManager"/> class for a product and the version its keys are bound to.
        /// </summary>
        public LicenseManager(string productId, int version)
        {
            LicenseType = LicenseType.Trial;
        }

        public LicenseType LicenseType { get; }

        public bool IsTrial => LicenseType == LicenseType.Trial;

        /// <summary>
        /// Activation needs the maker's licence service, which cannot be reached: every key is refused and the trial stays.
        /// </summary>
        public void Activate(string licenseType, string licensee, string licenseKey)
        {
            throw new LicenseActivationException();
        }
    }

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

        public static bool CanCreateUser(OscovaBot bot) => !OscovaBot.License.IsTrial || bot.Users.Count < TrialUserLimit;

        public static bool CanEvaluate(OscovaBot bot) => !OscovaBot.License.IsTrial || bot.Stats.EvaluationCount < TrialEvaluationLimit;
    }

    /// <summary>
    /// Built with the bot and kept; nothing reads it.
    /// </summary>
    internal class AkalAsset
    {
    }
}
