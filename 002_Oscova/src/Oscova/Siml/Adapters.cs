using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Jint.Native;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Utilities;
using Melrono.VA;

namespace Melrono.Bot.Oscova.Siml
{
    /// <summary>
    /// Base of the Oscova SIML adapters. A recursive adapter gets its element after the children were evaluated.
    /// Variables are named by the "name" attribute and map entries by "key"; a value is the element's text.
    /// </summary>
    internal abstract class OscovaAdapter : ISimlAdapter
    {
        /// <summary>
        /// For a recursive adapter, the children are evaluated first, so Element.Value already
        /// holds their processed text.
        /// </summary>
        protected OscovaAdapter(string tagName, bool isRecursive)
        {
            TagName = tagName;
            IsRecursive = isRecursive;
        }

        public bool IsRecursive { get; }

        public XName TagName { get; }

        public abstract string Evaluate(AdapterNode adapterNode);

        /// <summary>
        /// A missing attribute gives an empty name, so all unnamed elements share one variable or
        /// map.
        /// </summary>
        protected static string Name(AdapterNode node) => (string)node.Element.Attribute("name") ?? string.Empty;

        protected static string Key(AdapterNode node) => (string)node.Element.Attribute("key") ?? string.Empty;

        /// <summary>
        /// Adds the element's text to the named variable's values, as the settings' set attribute does, and returns nothing.
        /// </summary>
        protected static string Set(CommonSettings settings, AdapterNode node)
        {
            var name = Name(node);
            // An existing variable gets the text appended as another value; otherwise a new
            // variable is created with it.
            if (settings.Contains(name))
            {
                settings[name].Add(node.Element.Value);
            }
            else
            {
                settings.Add(new Variable(name) { Value = node.Element.Value });
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the named map kept with the user's context, made when first used.
        /// </summary>
        protected static Dictionary<string, string> Map(AdapterNode node)
        {
            // All maps live in one dictionary in the context's shared data, created on first use.
            // Map names ignore case.
            var maps = node.Context.SharedData.OfType<Dictionary<string, Dictionary<string, string>>>();
            if (maps == null)
            {
                maps = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
                node.Context.SharedData.Add(maps);
            }
            if (!maps.TryGetValue(Name(node), out var map))
            {
                // Each new map compares its keys ignoring case.
                maps[Name(node)] = map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            return map;
        }
    }

    internal sealed class VarGetAdapter : OscovaAdapter
    {
        public VarGetAdapter() : base("var.get", false) { }
        public override string Evaluate(AdapterNode adapterNode) => adapterNode.Result.User.Vars.GetValue(Name(adapterNode));
    }

    internal sealed class VarSetAdapter : OscovaAdapter
    {
        public VarSetAdapter() : base("var.set", true) { }
        /// <summary>
        /// The set adapters are recursive so the stored text is the already-evaluated content.
        /// </summary>
        public override string Evaluate(AdapterNode adapterNode) => Set(adapterNode.Result.User.Vars, adapterNode);
    }

    internal sealed class VarRemoveAdapter : OscovaAdapter
    {
        public VarRemoveAdapter() : base("var.remove", false) { }

        public override string Evaluate(AdapterNode adapterNode)
        {
            adapterNode.Result.User.Vars.Remove(Name(adapterNode));
            return string.Empty;
        }
    }

    internal sealed class UserDataGetAdapter : OscovaAdapter
    {
        public UserDataGetAdapter() : base("user.get", false) { }
        public override string Evaluate(AdapterNode adapterNode) => adapterNode.Result.User.Settings.GetValue(Name(adapterNode));
    }

    internal sealed class UserDataSetAdapter : OscovaAdapter
    {
        public UserDataSetAdapter() : base("user.set", true) { }
        public override string Evaluate(AdapterNode adapterNode) => Set(adapterNode.Result.User.Settings, adapterNode);
    }

    internal sealed class DataGetAdapter : OscovaAdapter
    {
        public DataGetAdapter() : base("data.get", false) { }
        public override string Evaluate(AdapterNode adapterNode) => adapterNode.Result.Bot.Settings.GetValue(Name(adapterNode));
    }

    internal sealed class DataSetAdapter : OscovaAdapter
    {
        public DataSetAdapter() : base("data.set", true) { }
        public override string Evaluate(AdapterNode adapterNode) => Set(adapterNode.Result.Bot.Settings, adapterNode);
    }

    /// <summary>
    /// Lists every value of a bot variable.
    /// </summary>
    internal sealed class DataListAdapter : OscovaAdapter
    {
        public DataListAdapter() : base("data.list", false) { }

        public override string Evaluate(AdapterNode adapterNode)
        {
            var settings = adapterNode.Result.Bot.Settings;
            var name = Name(adapterNode);
            // Values are joined with ", ". An unknown variable gives empty text.
            return settings.Contains(name) ? string.Join(", ", settings[name].List) : string.Empty;
        }
    }

    internal sealed class DataMapInsertAdapter : OscovaAdapter
    {
        public DataMapInsertAdapter() : base("data.map.insert", true) { }

        public override string Evaluate(AdapterNode adapterNode)
        {
            // Inserting an existing key overwrites its value.
            Map(adapterNode)[Key(adapterNode)] = adapterNode.Element.Value;
            return string.Empty;
        }
    }

    internal sealed class DataMapGetAdapter : OscovaAdapter
    {
        public DataMapGetAdapter() : base("data.map.get", false) { }
        /// <summary>
        /// A missing key gives empty text.
        /// </summary>
        public override string Evaluate(AdapterNode adapterNode) => Map(adapterNode).TryGetValue(Key(adapterNode), out var value) ? value : string.Empty;
    }

    internal sealed class DataMapRemoveAdapter : OscovaAdapter
    {
        public DataMapRemoveAdapter() : base("data.map.remove", false) { }

        public override string Evaluate(AdapterNode adapterNode)
        {
            // Removing a key that is absent does nothing.
            Map(adapterNode).Remove(Key(adapterNode));
            return string.Empty;
        }
    }

    /// <summary>
    /// Declares a map from its "item" children, each with a "key" and a "value" attribute or text.
    /// </summary>
    internal sealed class MapDeclareAdapter : OscovaAdapter
    {
        /// <summary>
        /// Not recursive, because the items are read directly from the element.
        /// </summary>
        public MapDeclareAdapter() : base("map.declare", false) { }

        public override string Evaluate(AdapterNode adapterNode)
        {
            var map = Map(adapterNode);
            foreach (var item in adapterNode.Element.Elements("item"))
            {
                // The value attribute wins over the item's text. A missing key attribute stores
                // under an empty key.
                map[(string)item.Attribute("key") ?? string.Empty] = (string)item.Attribute("value") ?? item.Value;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Replaces each word of its text that is a key of the map by the key's value.
    /// </summary>
    internal sealed class MapAdapter : OscovaAdapter
    {
        public MapAdapter() : base("map", true) { }

        public override string Evaluate(AdapterNode adapterNode)
        {
            var map = Map(adapterNode);
            // Only spaces split words, so tabs and newlines stay inside words, and runs of spaces
            // collapse to one in the output.
            var words = adapterNode.Element.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Lookups ignore case through the map's comparer. Words that are not keys pass through
            // unchanged.
            return string.Join(" ", words.Select(w => map.TryGetValue(w, out var value) ? value : w));
        }
    }

    /// <summary>
    /// Tells whether its text is a key of the map.
    /// </summary>
    internal sealed class MapInAdapter : OscovaAdapter
    {
        public MapInAdapter() : base("map.in", true) { }
        /// <summary>
        /// The text is trimmed before lookup, and the result is "true" or "false" in lower case.
        /// </summary>
        public override string Evaluate(AdapterNode adapterNode) => Map(adapterNode).ContainsKey(adapterNode.Element.Value.Trim()).ToString().ToLowerInvariant();
    }

    /// <summary>
    /// Processes one of its "item" children, picked at random.
    /// </summary>
    internal sealed class RandomAdapter : OscovaAdapter
    {
        /// <summary>
        /// Not recursive, so only the chosen item is processed; the others never run.
        /// </summary>
        public RandomAdapter() : base("random", false) { }

        public override string Evaluate(AdapterNode adapterNode)
        {
            var items = adapterNode.Element.Elements("item").ToList();
            if (items.Count == 0)
            {
                return string.Empty;
            }
            // Next(count) yields an index from 0 to count - 1.
            return adapterNode.Result.Bot.SimlInterpreter.ProcessInnerElements(items[Utility.Random.Next(items.Count)], adapterNode);
        }
    }

    /// <summary>
    /// Runs its text as a script and gives the script's value; a script without a value gives nothing.
    /// </summary>
    internal sealed class ScriptAdapter : OscovaAdapter
    {
        public ScriptAdapter() : base("script", true) { }

        public override string Evaluate(AdapterNode adapterNode)
        {
            var value = adapterNode.Result.Bot.ScriptEngines.ExecuteScript(adapterNode.Element);
            // A JavaScript null or undefined, and a null result, all give empty text. Any other
            // value is converted with ToString.
            return value is JsValue js && (js.IsNull() || js.IsUndefined()) ? string.Empty : value?.ToString() ?? string.Empty;
        }
    }

    /// <summary>
    /// The bot's date, in the "format" attribute's format or the long date format of the bot's culture.
    /// </summary>
    internal sealed class DateAdapter : OscovaAdapter
    {
        public DateAdapter() : base("date", false) { }
        /// <summary>
        /// "D" is the standard long date pattern, formatted with the culture of the bot's language.
        /// </summary>
        public override string Evaluate(AdapterNode adapterNode) => adapterNode.Result.Bot.DateTime.ToString((string)adapterNode.Element.Attribute("format") ?? "D", adapterNode.Result.Bot.Language.Culture);
    }

    /// <summary>
    /// The bot's time, in the "format" attribute's format or the long time format of the bot's culture.
    /// </summary>
    internal sealed class TimeAdapter : OscovaAdapter
    {
        public TimeAdapter() : base("time", false) { }
        public override string Evaluate(AdapterNode adapterNode) => adapterNode.Result.Bot.DateTime.ToString((string)adapterNode.Element.Attribute("format") ?? "T", adapterNode.Result.Bot.Language.Culture);
    }

    internal sealed class LowerCaseAdapter : OscovaAdapter
    {
        public LowerCaseAdapter() : base("lowercase", true) { }
        /// <summary>
        /// Casing follows the bot's culture, so letters such as the Turkish "i" map by that
        /// culture's rules.
        /// </summary>
        public override string Evaluate(AdapterNode adapterNode) => adapterNode.Element.Value.ToLower(adapterNode.Result.Bot.Language.Culture);
    }

    internal sealed class UpperCaseAdapter : OscovaAdapter
    {
        public UpperCaseAdapter() : base("uppercase", true) { }
        public override string Evaluate(AdapterNode adapterNode) => adapterNode.Element.Value.ToUpper(adapterNode.Result.Bot.Language.Culture);
    }
}
