using Melrono.Bot.Utilities;

namespace Melrono.Bot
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
            // productId and version are not kept. LicenseType has no setter, so every instance
            // stays a trial.
            LicenseType = LicenseType.Trial;
        }

        public LicenseType LicenseType { get; }

        public bool IsTrial => LicenseType == LicenseType.Trial;

        /// <summary>
        /// Activation needs the maker's licence service, which cannot be reached: every key is refused and the trial stays.
        /// </summary>
        public void Activate(string licenseType, string licensee, string licenseKey)
        {
            // Every call throws, whatever the arguments are.
            throw new LicenseActivationException();
        }
    }
}
