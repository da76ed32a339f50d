using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Contracts;
using Melrono.Bot.Oscova.Internal;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// A successful or unsuccessful result of <see cref="OscovaBot.Evaluate" /> method which contains list of intents and all necessary elements.
    /// </summary>
    public sealed class EvaluationResult
    {
        /// <summary>
        /// Only _intents is writable, because the Intents property has an internal setter.
        /// </summary>
        private readonly Request _request;
        private readonly Context _context;
        private readonly EvaluationStats _stats;
        private IntentCollection _intents;
        private readonly EntityCollection _entities;
        private readonly EvaluationSession _session;

        internal Request Request => _request;

        internal Context Context => _context;

        internal bool HasIntents => Intents.Count > 0;

        /// <summary>
        /// Intents start empty, and the session is keyed by the RequestID of the user's context.
        /// </summary>
        internal EvaluationResult(Request request, EntityCollection entities)
        {
            _request = request;
            _context = request.User.Context;
            Intents = new IntentCollection(request.Bot);
            _entities = entities;
            _stats = new EvaluationStats(this);
            _session = new EvaluationSession(_context.RequestID);
        } 

        internal EvaluationSession Session => _session;

        /// <summary>
        /// Gets the result used when no intent matched: a viable contextual fallback, else a default fallback,
        /// else an empty result.
        /// </summary>
        internal IntentResult CreateNoIntentResult()
        {
            var intents = Request.Bot.Dialogs.Intents;
            // A viable contextual fallback is always chosen over a viable default fallback. Only
            // the fallback's first expression is used.
            var fallback = intents.FirstOrDefault(i => i.Type == IntentType.ContextualFallback && i.IsViable(Request, Context))
                ?? intents.FirstOrDefault(i => i.Type == IntentType.DefaultFallback && i.IsViable(Request, Context));
            // When no fallback is viable, the result is an IntentResult with no intent, so
            // invoking it does nothing.
            return fallback != null ? new IntentResult(fallback.Expressions[0]) : new IntentResult();
        }

        /// <summary>
        /// Returns a result built from the first user-declared intent that has an expression
        /// reaching MinimumScore. Null, not an empty result, means nothing matched.
        /// </summary>
        internal IntentResult SearchForIntents()
        {
            List<ExpressionInfo> intentMatches = new List<ExpressionInfo>();

            foreach (var intent in Request.Bot.Dialogs.Intents)
            {
                switch (intent.Type)
                {
                    case IntentType.UserDeclared:
                        // Per intent, scoring stops at the first expression that reaches
                        // MinimumScore, so later expressions are not scored.
                        var expression = intent.Expressions.FirstOrDefault(e => Request.Bot.ScoreEngine.Score(Request, Entities, e).Score >= Request.Bot.Configuration.Scoring.MinimumScore);
                        if (expression == null)
                            break;
                        intentMatches.Add(expression);

                        // A match in the dialog of the context's last intent returns at once,
                        // ahead of matches from earlier dialogs.
                        if (Context.Intent != null && Context.Intent.Dialog == intent.Dialog)
                        {
                            return new IntentResult(expression);
                        }
                        break;
                }
            }

            if (intentMatches.Count > 0)
            {
                return new IntentResult(intentMatches[0]);
            }

            return null;
        }

        /// <summary>
        /// Gets statiscits or diagnostics of the process of tokenization, normalization, calculation times.
        /// </summary>
        public EvaluationStats Stats => _stats;

        /// <summary>
        /// Gets list of extracted intents.
        /// </summary>
        public IntentCollection Intents { get => _intents; internal set => _intents = value; }

        /// <summary>
        /// Gets the collection of entities extracted from text.
        /// </summary>
        public EntityCollection Entities => _entities;

        /// <summary>
        /// Gets intent with highest score.
        /// </summary>
        public IntentResult SuggestedIntent => Intents[0];

        /// <summary>
        /// Invokes instance of argument if it has corresponded method; or <see cref="SuggestedIntent"/> and returns an instance of result.
        /// </summary>
        /// <param name="intentResult">The intent method to be inkoved.</param>
        public void Invoke(IntentResult intentResult)
        {
            Result result = new Result(this)
            {
                CurrentIntent = intentResult
            };

            // The Result is given the chosen intent before processing, because IntentInfo reads it
            // through result.CurrentIntent.
            intentResult.ProcessTask(Context, result);
        }

        /// <summary>
        /// Invokes the highest scored intent's corresponding method
        /// </summary>
        public void Invoke()
        {
            // SuggestedIntent reads index 0, so it is only used when there is at least one intent.
            if (Intents.Any())
            {
                OscovaBot.Logger.Info<EvaluationResult>(string.Format("Invoking {0}", SuggestedIntent.Name));
                Invoke(SuggestedIntent);
            } 
        }

        /// <summary>
        /// Serializes <see cref="EvaluationResult"/> as JSON. Please note that some properties may be lost and cannot be deserialized.
        /// </summary>
        public string Serialize()
        {
            // Serializes a ResultContract, so only the members that contract carries appear in the
            // JSON.
            return JsonConvert.SerializeObject(new ResultContract(this), Formatting.Indented);
        }
    }
}
