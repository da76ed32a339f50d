using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Siml.Interfaces;
using Melrono.WordNet;

namespace Melrono.Bot.Siml.Collections
{
    /// <summary>
    /// The built-in sets below are made at run time, so they are not saved (<see cref="IVolatile"/>).
    /// The set "wordnet": [wordnet:happy] takes the words WordNet rates close to "happy" (a shared synset or a direct
    /// neighbour). <see cref="WordNet"/> has to be loaded first; until then the set takes no word.
    /// </summary>
    public class WordNetSet : ISet, IVolatile
    {
        /// <summary>
        /// Contains holds when the similarity is at least this value, so a score of exactly 0.5
        /// counts as a member.
        /// </summary>
        private const float Threshold = 0.5f;

        public WordNetSet(SimlBot bot)
        {
            WordNet = new WordNetEngine();
        }

        public WordNetEngine WordNet { get; }

        public string Name => "wordnet";

        public IEnumerable<string> GetValues(string parameter = "")
        {
            // The set cannot be listed. Membership is decided only by Contains.
            return Enumerable.Empty<string>();
        }

        public bool Contains(string value, string parameter = "")
        {
            // The value is compared with the parameter word. For [wordnet:happy], each candidate
            // value is scored against "happy".
            return WordNet.GetWordSimilarity(value, parameter) >= Threshold;
        }
    }

    /// <summary>
    /// The built-in set "melrono": [melrono:x] takes the values of the bot setting x, such as a list defined with
    /// list name="x" (<see cref="Parsers.ListParser{TBotUser}"/>).
    /// </summary>
    public class MelronoSet : ISet, IVolatile
    {
        private readonly SimlBot _bot;

        public MelronoSet(SimlBot bot)
        {
            _bot = bot;
        }

        public string Name => "melrono";

        public IEnumerable<string> GetValues(string parameter = "")
        {
            // An unknown setting name gives an empty set rather than an error.
            return _bot.Settings.Variables.TryGetValue(parameter, out var variable) ? variable.List : Enumerable.Empty<string>();
        }

        public bool Contains(string value, string parameter = "")
        {
            // Case is ignored, so "Red" is found in a list that holds "red".
            return GetValues(parameter).Contains(value, StringComparer.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// The set "package": [package] takes the words of the sets defined by the packages that the bot's
    /// <see cref="PackageManager"/> has loaded, [package:s] those of their set s.
    /// </summary>
    public class PackageSet : ISet, IVolatile
    {
        private readonly List<ISet> _sets = new List<ISet>();

        public string Name => "package";

        /// <summary>
        /// Only set elements whose name is already in sets are kept, so those sets must be added
        /// first. A missing or unknown name is skipped. A set named twice is added twice, and its
        /// values then repeat.
        /// </summary>
        internal void Add(SetCollection sets, IEnumerable<XDocument> package)
        {
            foreach (var setElement in package.SelectMany(document => document.Root.Elements("set")))
            {
                if (sets.TryGetValue(setElement.Attribute(SimlNames.Name)?.Value ?? string.Empty, out var set)) _sets.Add(set);
            }
        }

        public IEnumerable<string> GetValues(string parameter = "")
        {
            // An empty parameter gives the values of all package sets. A name matches regardless
            // of case.
            return _sets.Where(set => string.IsNullOrEmpty(parameter) || set.Name.Equals(parameter, StringComparison.OrdinalIgnoreCase)).SelectMany(set => set.GetValues());
        }

        public bool Contains(string value, string parameter = "")
        {
            return GetValues(parameter).Contains(value, StringComparer.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// A set that is told which user it answers for before each match.
    /// </summary>
    public class RandomSetItem : SetItem
    {
        public RandomSetItem(string name) : base(name)
        {
        }

        public BotUser Owner { get; set; }
    }

    /// <summary>
    /// These are the attribute names shared by code that reads and code that writes SIML, so both
    /// sides agree on them.
    /// </summary>
    internal static class SimlNames
    {
        public const string Name = "name";
        public const string Item = "item";
        public const string Value = "value";
        public const string Pair = "pair";
        public const string Strict = "strict";
        public const string Maps = "maps";
    }
}
