using System;
using System.Xml.Linq;
using Melrono.Bot.Common;

namespace Melrono.Bot.Siml.Graph
{
    /// <summary>
    /// Evaluates a SIML condition: the attribute user, bot or var names the variable and its store, the other
    /// attributes the comparison (<see cref="CommonSettings.EvaluateCondition"/>); a js attribute is a script.
    /// </summary>
    internal static class ConditionEvaluator
    {
        internal static string Evaluate(XElement element, BotSettings botSettings, BotUser user, ScriptEngineCollection scriptEngines)
        {
            var script = element.Attribute("js");
            // A js attribute takes precedence over user, bot and var. It is true only when the
            // script result's string form parses as the boolean true; a null or any other result
            // gives "False".
            if (script != null)
            {
                var result = Convert.ToString(scriptEngines.ExecuteScript(Tag.Const.ScriptTypes.JavaScript, script.Value));
                return (bool.TryParse(result, out var isTrue) && isTrue).ToString();
            }

            var settings = GetSettings(element, botSettings, user, out var name);
            // An element with no user, bot or var attribute always evaluates to "False".
            return (settings != null && settings.EvaluateCondition(name, element)).ToString();
        }

        /// <summary>
        /// The store named by the attribute user, bot or var, and the variable name it gives; null when there is none.
        /// </summary>
        internal static CommonSettings GetSettings(XElement element, BotSettings botSettings, BotUser user, out string name)
        {
            // The checks run in the order user, bot, var, so when several of these attributes are
            // present the first one found wins.
            name = element.Attribute("user")?.Value;
            if (name != null)
            {
                return user.Settings;
            }

            name = element.Attribute("bot")?.Value;
            if (name != null)
            {
                return botSettings;
            }

            name = element.Attribute("var")?.Value;
            return name != null ? user.Vars : null;
        }
    }
}
