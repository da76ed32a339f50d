// Stand-in for Melrono.VA, the maker's virtual-assistant library, which cannot be had.
// A timer that ticks in the background from the moment it is made.
using System;
using System.Threading;

namespace Melrono.VA.Timing
{
    /// <summary>
    /// Raises <see cref="Tick"/> about every 250 ms on a thread-pool thread, so it does not keep the process alive.
    /// Ticks never overlap, and an exception thrown by a handler neither stops the timer nor the other handlers.
    /// </summary>
    public class ServiceTimer
    {
        private const int Period = 250;
        private readonly Timer timer;

        public ServiceTimer()
        {
            timer = new Timer(OnTimer);
            timer.Change(Period, Timeout.Infinite);
        }

        public event EventHandler Tick;

        private void OnTimer(object state)
        {
            EventHandler handlers = Tick;
            if (handlers != null)
            {
                foreach (EventHandler handler in handlers.GetInvocationList())
                {
                    try
                    {
                        handler(this, EventArgs.Empty);
                    }
                    catch (Exception)
                    {
                        // A failing handler must not stop the timer.
                    }
                }
            }

            timer.Change(Period, Timeout.Infinite);
        }
    }
}
