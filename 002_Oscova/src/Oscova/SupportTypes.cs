using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;
using Melrono.Utilities.Components;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Minimum scores of intents, by intent name, taken from <see cref="Attributes.IntentAttribute.MinScore"/>.
    /// </summary>
    internal class CustomThresholds
    {
        /// <summary>
        /// Intent names are compared ignoring case, so "Greet" and "greet" share one entry.
        /// </summary>
        public Dictionary<string, double> MinimumScores { get; } = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The session an evaluation belongs to.
    /// </summary>
    internal class EvaluationSession
    {
        public EvaluationSession(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }

    /// <summary>
    /// A response waiting for its delay to pass.
    /// </summary>
    internal class UnqueuedResponse
    {
        public Response response;
        public TimeSpan time;
        public Stopwatch watch;

        public UnqueuedResponse(Response response, TimeSpan time, Stopwatch watch)
        {
            this.response = response;
            this.time = time;
            this.watch = watch;
        }
    }

    /// <summary>
    /// Built with the bot and kept; nothing reads it.
    /// </summary>
    internal class AkalAsset
    {
    }

    /// <summary>
    /// Created with each <see cref="AdapterNode"/> and handed on by its clones; nothing reads it.
    /// </summary>
    internal class FilterContextProvider
    {
    }

    /// <summary>
    /// The binder of the Oscova SIML interpreter: before a text is processed, each $type in it that names an entity of
    /// the result is bound to the entity's value, so that adapters work on the value. Other references are left for
    /// the replacement the response gets when sent.
    /// </summary>
    internal class SimlOptionBinder : IBinder<AdapterNode>
    {
        /// <summary>
        /// One replacer instance serves every bind.
        /// </summary>
        private static readonly VariableReplacer _replacer = new VariableReplacer();

        public void Bind(AdapterNode simlContext, XNode node)
        {
            if (node is XText text)
            {
                // Only text nodes are changed. For a name with no entity of that type, "$" and the
                // name are written back unchanged, so the later replacement still finds the
                // reference.
                text.Value = _replacer.Replace(text.Value, name => simlContext.Result.Entities.OfType(name)?.ToString() ?? "$" + name);
            }
        }
    }
}
