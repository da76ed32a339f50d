/*
 * A one-shot timer. Start records the current local time, and the first read of TotalMilliseconds
 * measures the time since then and stores it. Every later read returns that same stored number.
 */
using System;

namespace Melrono.Bot.Siml.Performance
{
    public class PerformanceWatch
    {
        private double _mTotalElapsedTimeMs;
        private DateTime _mStartTime;
        private bool _mStopped;

        private PerformanceWatch()
        {
            StartTime = DateTime.Now;
            // -1 only marks that nothing has been measured; the first read overwrites it before
            // anything is returned.
            _mTotalElapsedTimeMs = -1.0;
            IsStopped = false;
        }

        public static PerformanceWatch Start()
        {
            return new PerformanceWatch();
        }

        internal DateTime StartTime { get { return _mStartTime; } set => _mStartTime = value; }

        private bool IsStopped { get { return _mStopped; } set => _mStopped = value; }

        public double TotalMilliseconds
        {
            get
            {
                if (IsStopped)
                    return _mTotalElapsedTimeMs;

                // The getter has a side effect: reading it is what stops the watch. DateTime.Now
                // is wall-clock time, so a clock change before that read shifts the result.
                DateTime stopTime = DateTime.Now;
                double result = stopTime.Subtract(StartTime).TotalMilliseconds;
                _mTotalElapsedTimeMs = result;
                IsStopped = true;
                return result;
            }
        }
    }
}
