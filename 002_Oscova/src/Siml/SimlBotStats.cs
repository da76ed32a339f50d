using System;

using Melrono.Bot.Siml;
using Melrono.Utilities.Extensions;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Provides properties, methods and events used to manipulate the knowledge and performance of a Bot.
    /// </summary>
    public class SimlBotStats
    {
        /// <summary>
        /// Set to the construction time; LoadTime measures from here to StartupTime.
        /// </summary>
        internal DateTime LoadStartTime;
        internal DateTime StartupTime;
        internal DateTime LastChatInput;
        internal bool DelayedLoadDetected;

        private readonly SimlBot _owner;
        private int _modelCount;
        private int _publicConceptCount;
        private int _privateConceptCount;
        private int _interactions = 0;

        /// <summary>
        /// Each count starts at 1 and is always one more than the number of samples taken, so the
        /// first sample divides by 1 and replaces the initial average of 0.
        /// </summary>
        private int _filtrationTimeCount = 1;
        private int _mappingTimeCount = 1;
        private int _splittingTimeCount = 1;
        private int _bindingTimeCount = 1;
        private int _suggestionTimeCount = 1;

        private double _filtrationTime;
        private double _mappingTime;
        private double _splittingTime;
        private double _bindingTime;
        private double _suggestionTime;

        internal SimlBot Owner
        {
            get { return _owner; }
        }

        internal SimlBotStats(SimlBot owner)
        {
            _owner = owner;
            ModelCount = 0;
            PublicConceptCount = 0;
            PrivateConceptCount = 0;
            LoadStartTime = DateTime.Now;
            DelayedLoadDetected = false;
            StartupTime = DateTime.Now;
            FiltrationTime = 0;
            MappingTime = 0;
            SplittingTime = 0;
            SuggestionTime = 0;
            Interactions = 0;
            LastChatInput = DateTime.Now;
        }
        /// <summary>
        /// Amount of time the bot has been Idle.
        /// </summary>
        public TimeSpan IdleTime
        {
            // Measured with local DateTime.Now from LastChatInput, which the constructor sets, so
            // a bot that has had no input counts as idle since it was created.
            get { return DateTime.Now.Subtract(LastChatInput); }
        }

        /// <summary>
        /// Current number of models in use.
        /// </summary>
        public int ModelCount
        {
            get { return _modelCount; }
            internal set { _modelCount = value; }
        }

        /// <summary>
        /// Current number of loaded concepts.
        /// </summary>
        public int ConceptCount
        {
            // Derived, not stored: 3 public and 2 private concepts give 5.
            get { return PublicConceptCount + PrivateConceptCount; }
        }

        /// <summary>
        /// Current number of loaded public concepts.
        /// </summary>
        public int PublicConceptCount
        {
            get { return _publicConceptCount; }
            internal set { _publicConceptCount = value; }
        }

        /// <summary>
        /// Current number of loaded private concepts.
        /// </summary>
        public int PrivateConceptCount
        {
            get { return _privateConceptCount; }
            internal set { _privateConceptCount = value; }
        }

        /// <summary>
        /// Current number of interactions between a client and bot.
        /// </summary>
        public int Interactions
        {
            get { return _interactions; }
            internal set { _interactions = value; }
        }

        /// <summary>
        /// Bot configuration load time in MS.
        /// </summary>
        public double LoadTime
        {
            // Both ends start at the construction time, so this stays close to 0 until StartupTime
            // gets a later value; an earlier StartupTime would make it negative.
            get { return StartupTime.Subtract(LoadStartTime).TotalMilliseconds; }
        }

        /// <summary>
        /// Bot filtration time in MS.
        /// </summary>
        public double FiltrationTime
        {
            get { return _filtrationTime; }
            private set { _filtrationTime = value; }
        }

        /// <summary>
        /// Bot mapping time in MS.
        /// </summary>
        public double MappingTime
        {
            get { return _mappingTime; }
            private set { _mappingTime = value; }
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        internal void RegisterMappingTime(double time)
        {
            // A time that IsZero accepts is ignored, so it neither lowers the average nor advances
            // the count.
            if (!time.IsZero())
            {
                // Running mean that keeps no samples. After 10 and then 20 ms, the first call
                // gives 0 + (10 - 0) / 1 = 10 with the count at 2, and the second gives 10 + (20 -
                // 10) / 2 = 15.
                MappingTime += (time - MappingTime) / _mappingTimeCount;
                _mappingTimeCount++;
            }
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        internal void RegisterFiltrationTime(double time)
        {
            if (!time.IsZero())
            {
                // Same running mean as RegisterMappingTime, with its own count.
                FiltrationTime += (time - FiltrationTime) / _filtrationTimeCount;
                _filtrationTimeCount++;
            }
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        internal void RegisterSplittingTime(double time)
        {
            if (!time.IsZero())
            {
                SplittingTime += (time - SplittingTime) / _splittingTimeCount;
                _splittingTimeCount++;
            }
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        internal void RegisterBindingTime(double time)
        {
            if (!time.IsZero())
            {
                BindingTime += (time - BindingTime) / _bindingTimeCount;
                _bindingTimeCount++;
            }
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        internal void RegisterSuggestionTime(double time)
        {
            if (!time.IsZero())
            {
                SuggestionTime += (time - SuggestionTime) / _suggestionTimeCount;
                _suggestionTimeCount++;
            }
        }

        /// <summary>
        /// Bot splitting time in MS.
        /// </summary>
        public double SplittingTime
        {
            get { return _splittingTime; }
            private set { _splittingTime = value; }
        }

        /// <summary>
        /// Bot binding time in MS.
        /// </summary>
        public double BindingTime
        {
            get { return _bindingTime; }
            private set { _bindingTime = value; }
        }

        /// <summary>
        /// Bot suggestion time in MS.
        /// </summary>
        public double SuggestionTime
        {
            get { return _suggestionTime; }
            private set { _suggestionTime = value; }
        }

        /// <summary>
        /// Lists only the load, filtration, mapping and splitting times, not binding or suggestion.
        /// It reads the owner's Vocabulary and Examples, so it needs an owner that is not null.
        /// </summary>
        public override string ToString()
        {
            string msg = string.Empty;

            msg += "Load time: " + LoadTime + " ms" + Environment.NewLine;
            msg += "Filtration Time: " + FiltrationTime + " ms" + Environment.NewLine;
            msg += "Mapping Time: " + MappingTime + " ms" + Environment.NewLine;
            msg += "Splitting Time: " + SplittingTime + " ms" + Environment.NewLine;
            msg += "Vocabulary: " + this.Owner.Vocabulary.Count + Environment.NewLine;
            msg += "SimlModel Count: " + ModelCount + Environment.NewLine;
            msg += "Concept Count: " + ConceptCount + Environment.NewLine;
            msg += "Public Concept Count: " + PublicConceptCount + Environment.NewLine;
            msg += "Updatebles Concepts Count: " + PrivateConceptCount + Environment.NewLine;

            msg += "Examples Count: " + this.Owner.Examples.Count + Environment.NewLine;
            return msg;
        }
    }
}
