/*
 * Holds four timings in milliseconds for one processing run, all starting at zero. Any caller can
 * read them, but only code in the same assembly can set them.
 */
namespace Melrono.Bot.Siml.Performance
{
    public class SpeedStats
    {
        private double _mProcessingTimeMilliseconds;
        private double _mFiltrationTimeMilliseconds;
        private double _mSplittingTimeMilliseconds;
        private double _mMappingTimeMilliseconds;

        public SpeedStats()
        {
            FiltrationTime = 0.0;
            MappingTime = 0.0;
            SplittingTime = 0.0;
            ProcessingTime = 0.0;
        }

        /// <summary>
        /// Each timing is stored on its own, and nothing here ties ProcessingTime to the sum of the
        /// other three.
        /// </summary>
        public double ProcessingTime { get { return _mProcessingTimeMilliseconds; } internal set => _mProcessingTimeMilliseconds = value; }

        public double FiltrationTime { get { return _mFiltrationTimeMilliseconds; } internal set => _mFiltrationTimeMilliseconds = value; }

        public double SplittingTime { get { return _mSplittingTimeMilliseconds; } internal set => _mSplittingTimeMilliseconds = value; }

        public double MappingTime { get { return _mMappingTimeMilliseconds; } internal set => _mMappingTimeMilliseconds = value; }
    }
}
