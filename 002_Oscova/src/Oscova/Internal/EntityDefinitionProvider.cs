using System;

namespace Melrono.Bot.Oscova.Internal
{
    internal static class EntityDefinitionProvider
    {
        /// <summary>
        /// Gets a readable name of an entity type: the last part of a sys.* name, else the type itself.
        /// </summary>
        public static string GetFriendlyName(string entityType)
        {
            // The prefix check is ordinal. "sys.unit.weight" gives "unit weight", while "Sys.x" is
            // returned unchanged.
            return entityType.StartsWith("sys.", StringComparison.Ordinal) ? entityType.Substring(4).Replace('.', ' ') : entityType;
        }
    }
}
