/*
 * Carries one snapshot of a vocabulary load: entries stored so far, entries per second, and
 * percent complete, which is NaN when the load has no total to measure against.
 */
using System;

namespace Melrono.Oryzer.TextRepresentation
{
    public class LoadProgressEventArgs: EventArgs
    {
        internal LoadProgressEventArgs(long count, double speed,double progress)
        {
            CurrentCount = count;
            WordsPerSecond = speed;
            Progress = progress;
        }

        public long CurrentCount { get; }
        public double WordsPerSecond { get; }
        public double Progress { get; }

        public override string ToString()
        {
            return $"Count = {CurrentCount} Speed = {WordsPerSecond:F1} Words/Sec Progress = {Progress:F1}%";
        }
    }
}
