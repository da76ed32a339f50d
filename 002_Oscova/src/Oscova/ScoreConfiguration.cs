namespace Melrono.Bot.Oscova
{
    using Melrono.Bot.Oscova.Interfaces;
    using Melrono.Utilities.Components;

    /// <summary>
    /// Represents scoring of intents.
    /// </summary>
    public class ScoreConfiguration : ViewModelBase
    {
        private double _textEntityDisorderPenalty;
        private double _minimumScore;
        /// <summary>
        /// Backs PromptMissingEntityScore.
        /// </summary>
        private double _missingScore;
        private double _maxIntentScore;
        private double _missingWordInPromptMode;
        private double _ruleScoreDependency;
        /// <summary>
        /// Backs IsolatedTextEntityConfidence.
        /// </summary>
        private double _textEntityStrength;
        private IResultCalibrator _resultCalibrator;

        /// <summary>
        /// Only the library creates this configuration, and the constructor sets the defaults
        /// through the properties, so each raises a change notification.
        /// </summary>
        internal ScoreConfiguration()
        {
            // Score counted for a text-entity with misplaced tokens.
            TextEntityDisorderPenalty = 0.5;

            // Minimum score for intent evaluation to pass otherwise the intent will be considered irrelevant.
            MinimumScore = 0.05;

            // Score counted when an entity is not found in a prompt.
            PromptMissingEntityScore = 0.5;

            // Maximum possible intent score
            MaxIntentScore = 0.99;

            // Score counted for every missing word in a prompt.
            PromptModeMissingWord = 0.5;

            // Score dependency on rule scores.
            RuleScoreDependency = 0.6;

            // Word strength for isolated text fragments (those without tag matches)
            IsolatedTextEntityConfidence = 0.8;

            // Score calculator
            ResultCalibrator = new ResultCalibrator();
        }

        /// <summary>
        /// Gets or sets the penalty for tokens that were misplaced.
        /// </summary>
        public double TextEntityDisorderPenalty
        {
            get
            {
                return _textEntityDisorderPenalty;
            }
            set
            {
                _textEntityDisorderPenalty = value;
                // There is no range check or equality check. Any double is stored, and every
                // assignment raises a notification, even when the value is the same.
                OnPropertyChanged(nameof(TextEntityDisorderPenalty));
            }
        }

        /// <summary>
        /// Gets or sets the minimum score for acceptable intents.
        /// </summary>
        public double MinimumScore
        {
            get
            {
                return _minimumScore;
            }
            set
            {
                _minimumScore = value;
                OnPropertyChanged(nameof(MinimumScore));
            }
        }

        /// <summary>
        /// Gets or sets score counted when an entity is not found in a prompt.
        /// </summary>
        public double PromptMissingEntityScore
        {
            get
            {
                return _missingScore;
            }
            set
            {
                _missingScore = value;
                OnPropertyChanged(nameof(PromptMissingEntityScore));
            }
        }

        /// <summary>
        /// Gets or sets the maximum possible intent score.
        /// </summary>
        public double MaxIntentScore
        {
            get
            {
                return _maxIntentScore;
            }
            set
            {
                _maxIntentScore = value;
                // The default of 0.99 keeps the maximum just below 1.
                OnPropertyChanged(nameof(MaxIntentScore));
            }
        }

        /// <summary>
        /// Gets or sets the score reduction for every missing word in a prompt.
        /// </summary>
        public double PromptModeMissingWord
        {
            get
            {
                return _missingWordInPromptMode;
            }
            set
            {
                _missingWordInPromptMode = value;
                OnPropertyChanged(nameof(PromptModeMissingWord));
            }
        }

        /// <summary>
        /// Gets or sets the score dependency on rule scores.
        /// </summary>
        public double RuleScoreDependency
        {
            get
            {
                return _ruleScoreDependency;
            }
            set
            {
                _ruleScoreDependency = value;
                OnPropertyChanged(nameof(RuleScoreDependency));
            }
        }

        /// <summary>
        /// This is the confidence given to text entities without tag matches, 0.8 by default, which
        /// is summed into OverallTextEntityLevel.
        /// </summary>
        public double IsolatedTextEntityConfidence
        {
            get
            {
                return _textEntityStrength;
            }
            set
            {
                _textEntityStrength = value;
                OnPropertyChanged(nameof(IsolatedTextEntityConfidence));
            }
        }

        /// <summary>
        /// Gets or sets the calibrator for calibration of all intent scores.
        /// </summary>
        public IResultCalibrator ResultCalibrator
        {
            get
            {
                return _resultCalibrator;
            }
            set
            {
                _resultCalibrator = value;
                // Assigning a calibrator replaces the ranking applied to all intent results.
                OnPropertyChanged(nameof(ResultCalibrator));
            }
        }
    }
}
