using System;
using System.Diagnostics;

namespace Melrono.Bot.Siml.Performance
{
    /// <summary>
    /// Watches a request against the bot's timeout from the moment the request is made.
    /// </summary>
    internal class OperationWatch
    {
        private readonly Stopwatch _stopwatch;
        private readonly TimeSpan _timeout;

        /// <summary>
        /// The timeout is read once and the clock starts here, so build this when the request
        /// begins. Later changes to bot.Timeout do not affect it.
        /// </summary>
        internal OperationWatch(SimlBot bot, ChatRequest request)
        {
            _timeout = bot.Timeout;
            _stopwatch = Stopwatch.StartNew();
        }

        internal bool HasTimedOut()
        {
            return _stopwatch.Elapsed > _timeout;
        }
    }
}
