using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Melrono.Bot.Siml.Graph
{
    /// <summary>
    /// Kinds of the special paths out of a graph node.
    /// </summary>
    internal enum NextPathType
    {
        Regex,
        Set,
        ZeroOrOne,
        ZeroOrOneRanged,
        ZeroOrMore,
        ZeroOrMoreRanged,
        ZeroOrOneHash,
        ZeroOrOneHashRanged,
        ZeroOrMoreHash,
        ZeroOrMoreHashRanged,
        IllegalStart,
        IllegalEnd,
        Condition,
        Script
    }

    /// <summary>
    /// A special path out of a graph node: its kind, the text or element that decides it, and the node it leads to.
    /// </summary>
    internal class Next
    {
        /// <summary>
        /// Sets Query and leaves Element null; the other constructor does the reverse, so a path
        /// carries one or the other.
        /// </summary>
        internal Next(NextPathType type, string query, GraphNode node)
        {
            Type = type;
            Query = query;
            Node = node;
        }

        internal Next(NextPathType type, XElement element, GraphNode node)
        {
            Type = type;
            Element = element;
            Node = node;
        }

        internal NextPathType Type { get; }

        internal string Query { get; }

        internal XElement Element { get; }

        internal GraphNode Node { get; }
    }

    /// <summary>
    /// The special paths out of a graph node, in the order they were saved.
    /// </summary>
    internal class Script
    {
        /// <summary>
        /// Paths keep the order they were added in, and duplicates are kept.
        /// </summary>
        private readonly List<Next> _paths = new List<Next>();

        internal void Add(Next next)
        {
            _paths.Add(next);
        }

        internal IEnumerable<Next> FindNextPathType(NextPathType type)
        {
            // Copied into a list, so adding paths while enumerating the result does not break it.
            // A type with no paths gives an empty sequence.
            return _paths.Where(path => path.Type == type).ToList();
        }
    }

    /// <summary>
    /// Sections of a search sequence.
    /// </summary>
    internal enum MatchType
    {
        /// <summary>
        /// SearchSequence puts Normal keywords in the pattern sequence, Parse keywords in the
        /// previous sequence and Event keywords in the event sequence. It records Evaluate keywords
        /// nowhere.
        /// </summary>
        Normal,
        Parse,
        Evaluate,
        Event
    }

    /// <summary>
    /// Number of input words a match took by word, set, regex or partial word rather than by wildcard.
    /// </summary>
    internal class MatchValue
    {
        internal int KeywordCount { get; set; }
    }
}
