/*
 * A user with an ID, a main-user flag, and a last interaction time.
 */
using System;

namespace Melrono.Bot.Common.Interfaces
{
    public interface IBotUser
    {
        string ID { get; }

        bool IsMain { get; }

        DateTime LastInteractionTime { get; }
    }
}
