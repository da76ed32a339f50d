using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Siml.Graph;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// user: set, assign, get, unset or pick a user setting (<see cref="Common.CommonSettings.ProcessVariable{T}"/>).
    /// </summary>
    public class UserAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "user";

        public string Evaluate(Context simlContext)
        {
            // The bot's settings go along as the second argument, as in the bot and var adapters.
            return simlContext.User.Settings.ProcessVariable(simlContext, simlContext.Bot.Settings);
        }
    }

    /// <summary>
    /// bot: the same on the bot's settings.
    /// </summary>
    public class BotAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "bot";

        public string Evaluate(Context simlContext)
        {
            return simlContext.Bot.Settings.ProcessVariable(simlContext, simlContext.Bot.Settings);
        }
    }

    /// <summary>
    /// var: the same on the user's variables of the current request.
    /// </summary>
    public class VarAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "var";

        public string Evaluate(Context simlContext)
        {
            return simlContext.User.Vars.ProcessVariable(simlContext, simlContext.Bot.Settings);
        }
    }

    /// <summary>
    /// get name="x": the value of the user setting x.
    /// </summary>
    public class GetAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "get";

        public string Evaluate(Context simlContext)
        {
            var name = simlContext.Element.Attribute("name")?.Value;
            // Without a name attribute the result is empty.
            return name == null ? string.Empty : simlContext.User.Settings.GetValue(name);
        }
    }

    /// <summary>
    /// set name="x": stores the element's text as the value of the user setting x and returns it.
    /// </summary>
    public class SetAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "set";

        public string Evaluate(Context simlContext)
        {
            var name = simlContext.Element.Attribute("name")?.Value;
            // Without a name nothing is stored, but the text is still returned.
            var value = simlContext.Element.Value;
            if (name != null)
            {
                simlContext.User.Settings[name].Value = value;
            }

            return value;
        }
    }

    /// <summary>
    /// reset name="x": removes the user setting x, or the topic when no name is given.
    /// </summary>
    public class ResetAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "reset";

        public string Evaluate(Context simlContext)
        {
            // With no name attribute the topic setting is removed. The output is always empty.
            simlContext.User.Settings.Remove(simlContext.Element.Attribute("name")?.Value ?? SettingNames.Topic);
            return string.Empty;
        }
    }

    /// <summary>
    /// count user|bot|var="x": the number of values of the variable x.
    /// </summary>
    public class CountAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "count";

        public string Evaluate(Context simlContext)
        {
            var settings = ConditionEvaluator.GetSettings(simlContext.Element, simlContext.Bot.Settings, simlContext.User, out var name);
            // Missing settings or an unknown name give 0.
            return settings != null && settings.Contains(name) ? settings[name].Count.ToString() : "0";
        }
    }

    /// <summary>
    /// if user|bot|var="x" (with a comparison attribute): its content when the condition holds, otherwise the first
    /// elseif child whose condition holds, otherwise the else child.
    /// </summary>
    public class IfAdapter : IAdapter
    {
        /// <summary>
        /// This adapter processes only the branch it chooses, through ProcessInnerElements; the
        /// other branches are not evaluated here.
        /// </summary>
        public bool IsRecursive => false;

        public XName TagName => "if";

        public string Evaluate(Context simlContext)
        {
            var element = simlContext.Element;
            if (IsTrue(simlContext, element))
            {
                // Works on a copy, so the elseif and else children can be dropped from the output
                // without changing the document.
                var body = new XElement(element);
                body.Elements().Where(e => e.Name == "elseif" || e.Name == "else").Remove();
                return simlContext.Interpreter.ProcessInnerElements(body, simlContext);
            }

            // Elseif conditions are tried in document order and stop at the first that holds. With
            // none holding and no else, the result is empty.
            var branch = element.Elements("elseif").FirstOrDefault(e => IsTrue(simlContext, e)) ?? element.Element("else");
            return branch == null ? string.Empty : simlContext.Interpreter.ProcessInnerElements(branch, simlContext);
        }

        private static bool IsTrue(Context context, XElement element)
        {
            // Only the string True counts as true.
            return ConditionEvaluator.Evaluate(element, context.Bot.Settings, context.User, context.Bot.ScriptEngines) == bool.TrueString;
        }
    }

    /// <summary>
    /// select user|bot|var="x": the first case child whose comparison holds for x, otherwise the default child.
    /// </summary>
    public class SelectAdapter : IAdapter
    {
        public bool IsRecursive => false;

        public XName TagName => "select";

        public string Evaluate(Context simlContext)
        {
            var settings = ConditionEvaluator.GetSettings(simlContext.Element, simlContext.Bot.Settings, simlContext.User, out var name);
            // When no settings are found, no case matches and default is used.
            var branch = simlContext.Element.Elements("case").FirstOrDefault(e => settings != null && settings.EvaluateCondition(name, e))
                ?? simlContext.Element.Element("default");
            return branch == null ? string.Empty : simlContext.Interpreter.ProcessInnerElements(branch, simlContext);
        }
    }

    /// <summary>
    /// think: runs its content for its effects and shows nothing.
    /// </summary>
    public class ThinkAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "think";

        public string Evaluate(Context simlContext)
        {
            // The output is always empty, whatever the content gives.
            return string.Empty;
        }
    }

    /// <summary>
    /// match, previousmatch, conceptmatch: the words a wildcard took from the input, the previous answer or the topic;
    /// index="n" picks the n-th wildcard (1 by default).
    /// </summary>
    public class MatchAdapter : IAdapter
    {
        private readonly Func<QueryTree, List<string>> _matches;

        public MatchAdapter(XName tagName, Func<QueryTree, List<string>> matches)
        {
            TagName = tagName;
            _matches = matches;
        }

        public bool IsRecursive => true;

        public XName TagName { get; }

        public string Evaluate(Context simlContext)
        {
            var matches = simlContext.QueryTree == null ? new List<string>() : _matches(simlContext.QueryTree);
            // A missing or non-numeric index means 1. With matches a and b, index 2 gives b, while
            // 0, a negative index or 3 give an empty string. A request without a query tree also
            // gives an empty string.
            var index = int.TryParse(simlContext.Element.Attribute("index")?.Value, out var i) ? i : 1;
            return index > 0 && index <= matches.Count ? matches[index - 1] : string.Empty;
        }
    }
}
