using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.VA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Melrono.Bot.Oscova.Recognizers
{
    /// <summary>
    /// Base class for recognizing a variable value stored in <see cref="Settings"/>
    /// </summary>
    /// <seealso cref="Melrono.Bot.Oscova.Interfaces.IEntityRecognizer" />
    public abstract class SettingsRecognizer : IEntityRecognizer
    {
        private readonly string _type;
        /// <summary>
        /// Names compare ignoring case, so adding "City" after "city" keeps a single name.
        /// </summary>
        private readonly HashSet<string> _variableNames;

        /// <summary>
        /// Gets the settings instance from which an value is recognized.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public abstract Settings GetSettings(Request request);

        /// <summary>
        /// Creates an instance of entity.
        /// </summary>
        /// <param name="match">The match.</param>
        /// <returns></returns>
        public abstract IEntity CreateEntity(Match match, string variableName);

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsRecognizer" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        protected SettingsRecognizer(string type)
        {
            _type = type;
            _variableNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the type of the current intent entity.
        /// </summary>
        /// <value>
        /// The entity type.
        /// </value>
        public string EntityType
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the collection of variable names to recognize.
        /// </summary>
        /// <value>
        /// The variable names.
        /// </value>
        public HashSet<string> VariableNames
        {
            get { return _variableNames; }
        }

        /// <summary>
        /// Parses the specified message for relevant intent entities.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public EntityCollection Parse(Request request)
        {
            EntityCollection entities = new EntityCollection();
            // Settings are fetched once per Parse and shared by all variable names.
            Settings settings = GetSettings(request);
            foreach (string variableName in VariableNames)
            {
                // Names with no stored variable yield no entities and build no regex.
                if (!settings.Contains(variableName))
                    continue;

                // The pattern is rebuilt on every Parse because stored values may change between
                // requests. Longest values come first, e.g. "new york city" before "new york".
                var regExStr = settings[variableName].List.OrderByDescending(s => s.Length).ToList().CreateMatchWordPattern();
                // Matching always ignores case, whatever comparer the settings use.
                Regex regEx = new Regex(regExStr, RegexOptions.IgnoreCase);
                foreach (Match match in request.NormalizedText.MatchAll(regEx))
                {
                    // Each match yields exactly one entity; nothing is filtered here.
                    entities.Add(CreateEntity(match, variableName));
                }
            }
            return entities;
        }

    }
}
