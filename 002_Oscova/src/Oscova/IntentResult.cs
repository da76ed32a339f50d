using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Internal;
using System;
using System.Linq;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Contains elements of intent such as entity and score.
    /// </summary>
    public sealed class IntentResult
    {
        private readonly EntityCollection _entities;
        private int _callCount;
        private readonly string _expressionName;
        private readonly string _name;
        private string _promptMessage;
        private readonly ExpressionInfo _expressionInfo;
        private double _score;
        private string _interpretation;
        /// <summary>
        /// One instance is shared by every user, so setting its internal members changes it
        /// everywhere.
        /// </summary>
        public static readonly IntentResult Empty = new IntentResult();
        private readonly IntentInfo _intent;
        private double _contextualRank;
        private double _rateModifier;

        /// <summary>
        /// No expression and no intent are set, so Intent stays null and ProcessTask returns
        /// without doing anything.
        /// </summary>
        internal IntentResult()
        {
            Score = 0;
            PromptMessage = string.Empty;
            _entities = new EntityCollection();
            CallCount = 0;
        }

        internal IntentResult(ExpressionInfo expressionInfo) : this()
        {
            Score = 0;
            _expressionInfo = expressionInfo;
            _intent = expressionInfo.IntentInfo;
            _name = expressionInfo.IntentInfo.Name;

            // A prompt intent reports its parent's name, so the result is named after the intent
            // being completed. ExpressionName still comes from the prompt's own expression.
            switch (Intent.Type)
            {
                case IntentType.Prompt:
                    _name = expressionInfo.IntentInfo.Parent.Name;
                    break;
            }

            _expressionName = expressionInfo.Name;
        }

        internal EntityCollection Entities => _entities;

        /// <summary>
        /// Gets how many times did this intent or expression been called.
        /// </summary>
        public int CallCount
        {
            get => _callCount;
            internal set => _callCount = value;
        }

        /// <summary>
        /// Gets name of matched expression ID method in bot dialog. Multiple expressions can point to the same Intent. 
        /// </summary>
        public string ExpressionName => _expressionName;

        /// <summary>
        /// Gets name of matched intent.
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Gets or sets optional prompt message of intent or expression
        /// </summary>
        public string PromptMessage { get => _promptMessage; internal set => _promptMessage = value; }

        internal ExpressionInfo ExpressionInfo => _expressionInfo;

        /// <summary>
        /// Gets match score from 0.0 to 1.0. 0.0 means not matched while 1.0 means exactly matched.
        /// </summary>
        public double Score
        {
            get => _score;
            internal set => _score = value;
        }

        /// <summary>
        /// Gets the interpretation result of evaluation.
        /// </summary>
        public string Interpretation
        {
            get => _interpretation;
            internal set => _interpretation = value;
        }

        /// <summary>
        /// Returns type name and score of this instance.
        /// </summary>
        public override string ToString()
        {
            return $"{GetType().Name}@Score={Score}";
        }

        internal void ProcessTask(Context context, Result result)
        {
            // Happens for results created without an expression, such as Empty or the result when
            // no fallback is viable.
            if (Intent == null)
                return;

            // The intent is recorded on the context before processing. SearchForIntents then
            // prefers this intent's dialog on the next request.
            context.Intent = Intent;

            Intent.ProcessResult(context, result);
        }

        internal IntentInfo Intent => _intent;

        internal double ContextualRank { get => _contextualRank; set => _contextualRank = value; }

        internal double RateModifier { get => _rateModifier; set => _rateModifier = value; }

        /// <summary>
        /// For example, a ContextualRank of 0.8 and a RateModifier of 0.1 give a FinalScore of 0.9.
        /// </summary>
        internal double FinalScore => ContextualRank + RateModifier;

        internal double MaxPossibleScore { get; set; }

        internal int ExpressionValueLength { get; set; }

        /// <summary>
        /// Gets the number of request tokens the expression matched.
        /// </summary>
        internal double TextComplexity { get; set; }
    }
}
