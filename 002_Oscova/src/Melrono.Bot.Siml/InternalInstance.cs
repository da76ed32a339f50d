using System;
using Melrono.Bot.Utilities;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Licence of the SIML bot. No key can be validated here, so it stays a trial.
    /// </summary>
    internal class InternalInstance
    {
        internal InternalInstance(string productId, int version)
        {
            Type = LicenseType.Trial;
        }

        internal LicenseType Type { get; }

        internal void Activate(string licenseType, string licensee, string licenseKey)
        {
            throw new InvalidOperationException("Could not validate the license key.");
        }
    }

    /// <summary>
    /// Identity of a bot instance (<see cref="SimlBot.MasterId"/>).
    /// </summary>
    internal class ID
    {
        internal ID(SimlBot bot)
        {
        }
    }
}
