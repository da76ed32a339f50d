/*
 * Drops each entity that an overlapping entity outranks, either by recognizer override or by being
 * longer and of the same type, ignoring case.
 */
using System;
using System.Linq;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Extensions;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// Removes every entity that overlaps an entity allowed to override it.
    /// </summary>
    internal class OverlapManager : IOverlapManager
    {
        public void Process(RecognizerCollection recognizers, EntityCollection entities)
        {
            // Spans overlap when each starts at or before the other's last character; the list is
            // built before removing anything, so every check sees the original set. Example: "new
            // york" at 0–7 drops same-type "york" at 4–7.
            var overridden = entities
                .Where(target => entities.Any(source => source != target
                    && source.Index <= target.EndIndex() && target.Index <= source.EndIndex()
                    && (recognizers.CanOverride(source, target) || (string.Equals(source.Type, target.Type, StringComparison.OrdinalIgnoreCase)
                        && source.Value.Length > target.Value.Length))))
                .ToList();

            foreach (var entity in overridden)
            {
                entities.Remove(entity);
            }
        }
    }
}
