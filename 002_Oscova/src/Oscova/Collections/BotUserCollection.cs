/*
 * Keeps bot users keyed by ID, compared ignoring case, and raises UserAdded after each successful
 * addition.
 */
using System;
using System.Collections.Generic;
using Melrono.Bot.Oscova.Events;

namespace Melrono.Bot.Oscova.Collections
{
    /// <summary>
    /// The users of a bot by their ID.
    /// </summary>
    public class BotUserCollection
    {
        private readonly Dictionary<string, BotUser> _users;

        internal BotUserCollection()
        {
            _users = new Dictionary<string, BotUser>(StringComparer.OrdinalIgnoreCase);
        }

        public BotUser this[string userId] => _users[userId];

        public int Count => _users.Count;

        public bool Contains(string userId) => _users.ContainsKey(userId);

        public void Add(BotUser user)
        {
            // A failed limit check only logs; the user is still added below.
            if (!UsageLimits.CanAddUser(this))
            {
                InternalLog.UserLimitReached();
            }
            // Throws on a null ID, or on an ID already present in any casing, such as "Bob" after
            // "bob"; in that case UserAdded is not raised.
            _users.Add(user.ID, user);
            UserAdded?.Invoke(this, new UserCreatedEventArgs(user));
        }

        /// <summary>
        /// Occurs when a user is added.
        /// </summary>
        public event EventHandler<UserCreatedEventArgs> UserAdded;
    }
}
