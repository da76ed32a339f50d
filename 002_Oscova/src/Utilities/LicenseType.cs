/*
 * Byte-sized license kinds: community, individual developer, enterprise, and trial.
 */
namespace Melrono.Bot.Utilities
{
    internal enum LicenseType : byte
    {
        Community,
        IndividualDeveloper,
        Enterprise,
        Trial
    }
}
