/*
 * Summarizes one training run: iteration count, final and lowest loss, success flag and duration;
 * the properties can be set only within this assembly.
 */
using System;

namespace Melrono.Oryzer
{
    public class TrainingResult
    {
        public int Iterations { get; internal set; }
        public double Loss { get; internal set; }
        public double LowestLoss { get; internal set; }
        public bool Successful { get; internal set; }
        public TimeSpan Elapsed { get; internal set; }

        public override string ToString()
        {
            return $"[Successful: {Successful}] [Iterations: {Iterations}]\n [Loss: {Loss}] [LowestLoss: {LowestLoss}] [Duration: {Elapsed.TotalMilliseconds}]";
        }
    }
}
