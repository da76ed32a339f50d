using System;
using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Oscova.Internal;

namespace Melrono.Bot.Oscova.Collections
{
    /// <summary>
    /// The contextual fallback intents, and the contexts (tags) that ordinary intents use.
    /// </summary>
    internal class FallbackCollection
    {
        private readonly List<IntentInfo> _fallbacks = new List<IntentInfo>();
        private readonly HashSet<string> _tags = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public void Add(IntentInfo intent) => _fallbacks.Add(intent);

        public void AddTag(string context) => _tags.Add(context);

        /// <summary>
        /// Called for an intent that did not match: each of its contexts that is active for the user and has a
        /// contextual fallback is flagged, so that fallback becomes viable for the user.
        /// </summary>
        public void InvokeFallbacks(Request request, IntentInfo intentInfo)
        {
            foreach (var context in intentInfo.Contexts)
            {
                // A context is flagged only when three things hold. An ordinary intent uses it, it
                // is active for the user, and some fallback has it as its first context. Fallbacks
                // are matched by their first context only, so each one needs at least one context.
                if (_tags.Contains(context.Name) && request.User.Context.Contains(context.Name) &&
                    _fallbacks.Any(f => string.Equals(f.Contexts[0].Name, context.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    request.User.ActiveContextualFallbacks.Add(context.Name);
                }
            }
        }
    }
}
