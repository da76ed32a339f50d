/*
 * Holds a learning rate and a maximum loss, and raises a property-change notification through its
 * base class whenever either is assigned.
 */
using Melrono.Utilities.Components;

namespace Melrono.Bot.Oscova
{
    public class MachineLearningConfiguration : ViewModelBase
    {
        private double _learningRate;
        private double _maxLoss;

        /// <summary>
        /// Code outside this assembly cannot create one; both values start at 0.01, and the setters
        /// store any value as given.
        /// </summary>
        internal MachineLearningConfiguration()
        {
            MaxLoss = 0.01;
            LearningRate = 0.01;
        }

        public double LearningRate
        {
            get => _learningRate;
            set
            {
                _learningRate = value;
                OnPropertyChanged(nameof(LearningRate));
            }
        }

        public double MaxLoss
        {
            get => _maxLoss;
            set
            {
                _maxLoss = value;
                OnPropertyChanged(nameof(MaxLoss));
            }
        }
    }
}
