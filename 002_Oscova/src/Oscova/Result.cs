namespace Melrono.Bot.Oscova
{
    using Melrono.Bot.Oscova.Collections;
    using Melrono.Bot.Oscova.Interfaces;
    using Melrono.Utilities.Components;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents the result of an intent evaluation.
    /// </summary>
    public sealed class Result
    {
        /// <summary>
        /// One replacer instance is shared by every Result.
        /// </summary>
        private static readonly VariableReplacer _replacer;
        private readonly EvaluationResult _evaluationResult;
        private IntentResult _currentIntent;

        static Result()
        {
            _replacer = new VariableReplacer();
        }

        internal Result(EvaluationResult evalResult)
        {
            this._evaluationResult = evalResult;
        }

        internal EvaluationResult EvaluationResult => _evaluationResult;

        /// <summary>
        /// The originating request for this evaluation.
        /// </summary>
        public Request Request => EvaluationResult.Request;

        /// <summary>
        /// Gets the bot which was used to retrieve this result.
        /// </summary>
        public OscovaBot Bot => EvaluationResult.Request.Bot;

        /// <summary>
        /// Gets the user from which this conversation is being carried out.
        /// </summary>
        public BotUser User => EvaluationResult.Request.User;

        /// <summary>
        /// Gets the unique identifier of this session.
        /// </summary>
        public string SessionId => EvaluationResult.Session.Id;

        /// <summary>
        /// Gets the list of intents which were found to be relevant.
        /// </summary>
        public IntentCollection Intents => EvaluationResult.Intents;

        /// <summary>
        /// Gets the list of entities that were found to be relevant.
        /// </summary>
        public EntityCollection Entities => EvaluationResult.Entities;

        /// <summary>
        /// Gets the currently active intnent.
        /// </summary>
        public IntentResult CurrentIntent
        {
            get
            {
                return _currentIntent;
            }
            internal set
            {
                _currentIntent = value;
            }
        }

        /// <summary>
        /// Sends the response back to the user.
        /// </summary>
        /// <param name="message">The response to the bot user.</param>
        public void SendResponse(string message)
        {
            var response = new Response
            {
                Text = message
            };

            SendResponse(response);
        }

        /// <summary>
        /// Sends the response back to the user.
        /// </summary>
        /// <param name="message">The response to the bot user.</param>
        /// <param name="delay">Amount of time that must elapse before the user receives the response.</param>
        public void SendResponse(string message, TimeSpan delay)
        {
            var response = new Response
            {
                Text = message
            };

            SendResponse(response, delay);
        }

        /// <summary>
        /// Sends the response back to the user.
        /// </summary>
        /// <param name="response">The response to the bot user.</param>
        public void SendResponse(Response response)
        {
            // Variables are replaced before the response is handed to the user. The caller's
            // Response object has its Text overwritten in place.
            ReplaceResponseStringVariable(response);
            this.Request.User.FullfillResult(response);
        }

        /// <summary>
        /// Sends the response back to the user.
        /// </summary>
        /// <param name="response">The response to the bot user.</param>
        /// <param name="timeSpan">Amount of time that must elapse before the user receives the response.</param>
        public void SendResponse(Response response, TimeSpan timeSpan)
        {
            ReplaceResponseStringVariable(response);
            // Variables are filled when the response is sent, not when the delay ends, so the text
            // reflects values as they are now.
            this.Request.User.AddDelayedResult(response, timeSpan);
        }

        private void ReplaceResponseStringVariable(Response response)
        {
            // When replacement is off, the text goes out unchanged, placeholders included.
            if (!this.Request.Bot.Configuration.ReplaceResponseVariable)
            {
                return;
            }

            // Only the first entity of each type is kept, and type lookups ignore case.
            var categories = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            foreach (var entity in this.Entities)
            {
                if (!categories.ContainsKey(entity.Type))
                {
                    categories.Add(entity.Type, entity.ToString());
                }
            }

            response.Text = _replacer.Replace(response.Text, variable =>
            {
                // Entity types are tried first, so an entity whose type is named like "bot.x"
                // hides the bot setting of that name.
                if (categories.TryGetValue(variable, out string value))
                {
                    return value;
                }
                else if (variable.StartsWith("bot.", StringComparison.OrdinalIgnoreCase))
                {
                    // The full name is tried first, then the name without its prefix. For example,
                    // "bot.name" looks up "bot.name", then "name".
                    if (Bot.Settings.TryGetValue(variable, out value) || Bot.Settings.TryGetValue(variable.Substring("bot.".Length), out value))
                    {
                        return value;
                    }
                }
                else if (variable.StartsWith("user.", StringComparison.OrdinalIgnoreCase))
                {
                    if (User.Settings.TryGetValue(variable, out value) || User.Settings.TryGetValue(variable.Substring("user.".Length), out value))
                    {
                        return value;
                    }
                }
                // Unknown variables, including those with other prefixes, become empty text rather
                // than staying in the response.
                return string.Empty;
            });
        }
    }
}
