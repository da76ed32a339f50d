// Stand-in for Melrono.VA, the maker's virtual-assistant library, which cannot be had.
// The kinds of message a bot receives.
namespace Melrono.VA.Interaction
{
    public enum MessageType
    {
        Normal,
        Event
    }
}
