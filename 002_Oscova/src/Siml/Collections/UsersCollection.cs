/*
 * Keeps bot users keyed by ID, ignoring case, and raises events when users are added or removed
 * through Add and Remove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Melrono.Bot.Siml.Events;

namespace Melrono.Bot.Siml.Collections
{
    public class UsersCollection : ICollection<BotUser>
    {
        public event EventHandler<UserAddedEventArgs> UserAdded;
        public event EventHandler<UserRemovedEventArgs> UserRemoved;
        private readonly Dictionary<string, BotUser> users;

        /// <summary>
        /// Throws KeyNotFoundException when no user has this ID.
        /// </summary>
        public BotUser this[string userId] => users[userId];

        public UsersCollection()
        {
            users = new Dictionary<string, BotUser>(StringComparer.OrdinalIgnoreCase);
        }

        public IEnumerator<BotUser> GetEnumerator()
        {
            return users.Values.GetEnumerator();
        }

        public bool TryGetUser(string userid, out BotUser botUser)
        {
            if (users.TryGetValue(userid, out botUser))
            {
                return true;
            }

            botUser = null;
            return false;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A duplicate ID, in any letter case, makes Dictionary.Add throw before UserAdded is
        /// raised.
        /// </summary>
        public void Add(BotUser item)
        {
            users.Add(item.ID, item);
            UserAdded?.Invoke(this, new UserAddedEventArgs(item));
        }

        /// <summary>
        /// No UserRemoved event is raised for users cleared here.
        /// </summary>
        public void Clear()
        {
            users.Clear();
        }

        public bool Contains(BotUser item)
        {
            // Searches the stored users by value rather than by ID.
            return users.ContainsValue(item);
        }

        public bool Contains(string userId)
        {
            return users.ContainsKey(userId);
        }

        public void CopyTo(BotUser[] array, int arrayIndex)
        {
            users.Values.CopyTo(array, arrayIndex);
        }

        public bool Remove(BotUser item)
        {
            var result = users.Remove(item.ID);
            // The event fires only when a user with that ID was actually removed.
            if (result)
            {
                UserRemoved?.Invoke(this, new UserRemovedEventArgs(item));
            }

            return result;
        }

        public bool Remove(string userId)
        {
            BotUser user;
            // Routes through Remove(BotUser) so UserRemoved is raised; an unknown ID returns false
            // without an event.
            return users.TryGetValue(userId, out user) && Remove(user);
        }

        public int Count => users.Count;
        public bool IsReadOnly => false;
    }
}
