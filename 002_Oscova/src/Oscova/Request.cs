namespace Melrono.Bot.Oscova
{
    using Melrono.Bot.Oscova.Collections;
    using Melrono.Bot.Oscova.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// Represents a request to the bot system.
    /// </summary>
    public sealed class Request
    {
        private string _text = string.Empty;
        /// <summary>
        /// Catalog keys compare ignoring case.
        /// </summary>
        internal Dictionary<string, int> EntityCatalog;

        internal Request(OscovaBot bot, BotUser botUser)
        {
            // Starts empty so code reading NormalizedText before Text is assigned gets an empty
            // string, not null.
            NormalizedText = string.Empty;

            Bot = bot;
            User = botUser;
            EntityCatalog = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the user from which this conversation is being carried out.
        /// </summary>
        public BotUser User { get; }

        /// <summary>
        /// Gets the bot which is being used for this conversation.
        /// </summary>
        public OscovaBot Bot { get; }

        /// <summary>
        /// Gets or sets the user input expression for which the intent is to be determined.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // When decryption is configured, _text holds the decrypted value, so the getter
                // returns plain text rather than what was assigned.
                this._text = Bot.Configuration.DecryptRequest ? Bot.Cryptographer.Decrypt(value) : value;

                var stopwatch = Stopwatch.StartNew();

                this.NormalizedText = Bot.Language.Normalizer.Normalize(_text);

                this.NormalizationProcessTime = stopwatch.Elapsed;
                // The restart keeps normalization time out of the tokenization time.
                stopwatch.Restart();

                // Tokenizing must follow normalization because it works on the normalized text.
                var tokens = Bot.Language.Tokenizer.Tokenize(NormalizedText);

                this.TokenizationProcessTime = stopwatch.Elapsed;

                this.Tokens = TokenCollection.Create(Bot, this.NormalizedText, tokens);
            }
        }

        /// <summary>
        /// Gets the normalized form of the supplied text.
        /// </summary>
        public string NormalizedText { get; internal set; }

        /// <summary>
        /// Null until Text is assigned, and Grammar reads it, so Text must be set first.
        /// </summary>
        internal TokenCollection Tokens { get; private set; }
        internal TimeSpan TokenizationProcessTime { get; private set; }
        internal TimeSpan NormalizationProcessTime { get; private set; }
        internal TimeSpan CategorizationProcessTime { get; set; }

        /// <summary>
        /// Gets the number of SIML nodes processed while this request is evaluated: none. SIML responses run later,
        /// when the result is invoked, and count into <see cref="BotStats.SimlNodeCount"/> themselves.
        /// </summary>
        internal int ParsedSimlNodes => 0;

        /// <summary>
        /// Gets the number of words in the request.
        /// </summary>
        internal int Grammar => Tokens.Count;

        /// <summary>
        /// Gets the number of evaluations an evaluation of this request counts for.
        /// </summary>
        internal int EvaluationCount => 1;
    }
}
