using Melrono.Bot.Common.Interfaces;
using Melrono.Bot.Siml;

namespace Melrono.Bot.Common.Extensions
{
    /// <summary>
    /// Extensions to the <see cref="IBot"/> <b>bot</b> (brain) classes.
    /// </summary>
    public static class BotExtensions
    {
        /// <summary>
        /// Determines whether this instance of bot is a specified type of bot.
        /// </summary>
        /// <typeparam name="T">The type of bot to compare to this instance.</typeparam>
        /// <param name="bot">The bot this method is being called on.</param>
        /// <returns>
        /// <c>true</c> if <b>bot</b> is of type <typeparamref name="T" />; otherwise, <c>false</c>.
        /// </returns>
        public static bool Is<T>(this IBot bot) where T : class, IBot => bot is T;

        /// <summary>
        /// Converts an instance of <paramref name="bot" /> (of type <see cref="IBot" />) to a <typeparamref name="T" />
        /// where <typeparamref name="T" /> is <see cref="IBot" />, else it returns <c>null</c>
        /// .
        /// </summary>
        /// <param name="bot">The bot to convert to type given in <typeparamref name="T" />.</param>
        /// <returns>A <typeparamref name="T" /> class of type <paramref name="bot" />; otherwise, <c>null</c>.</returns>
        public static T As<T>(this IBot bot) where T : class, IBot => bot as T;

        /// <summary>
        /// Gets the profile.
        /// </summary>
        /// <param name="bot">The bot.</param>
        public static SimlProfile GetProfile(this IBot bot)
        {
            // Subclasses match these checks too, and SimlBot is tested first. A null bot matches
            // neither and gets Unknown.
            if (bot is SimlBot) return SimlProfile.Classic;
            if (bot is Oscova.OscovaBot) return SimlProfile.Modern;
            return SimlProfile.Unknown;
        }
    }
}
