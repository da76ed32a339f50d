/*
 * Records graph nodes visited along a path and then expands them into a lookup set. The add
 * methods append to a list only while IsRecording is on. GenerateNodes then walks each recorded
 * node's Previous chain into a dictionary. VisitedNodes and ContainsNode read only that
 * dictionary, so both see nothing until GenerateNodes has run.
 */
using System.Collections.Generic;

namespace Melrono.Bot.Siml.Graph
{
    /// <summary>
    /// This class represents a collection of node that visited within the scope of the same path.
    /// </summary>
    /// <remarks>
    /// Not thread safe.
    /// </remarks>
    public class TraversedNode
    {
        #region Fields

        private bool _extended;
        private readonly List<GraphNode> _visitedNodes;
        private readonly Dictionary<GraphNode, byte> _visitedNodesDict;
        private bool _corrupted;

        #endregion

        #region Properties

        private List<GraphNode> VisitedNodeList
        {
            get{ return _visitedNodes; }
        }


        #endregion

        #region Constructors and Destructors

        internal TraversedNode()
        {
            IsRecording = true;
            _visitedNodesDict = new Dictionary<GraphNode, byte>();
            _visitedNodes = new List<GraphNode>();
        }

        #endregion

        #region Methods
        internal bool IsRecording
        {
            get{ return _corrupted; }
            set{ _corrupted=value; }
        }
        /// <summary>
        /// Ignored while IsRecording is false; the list keeps duplicates, since it does no
        /// membership check.
        /// </summary>
        internal void AddVisitedNode(GraphNode node)
        {
            if ( !IsRecording )
                return;
            Add(node);
        }
        internal void AddStateNode(GraphNode node)
        {
            if ( !IsRecording )
                return;
            Add(node);
        }
        /// <summary>
        /// Removes the first matching entry from the list even when not recording. It never touches
        /// the dictionary, so after GenerateNodes it has no effect on ContainsNode.
        /// </summary>
        internal void RemoveVisitedNode(GraphNode node)
        {
            VisitedNodeList.Remove(node);
        }
        private void Add(GraphNode node)
        {
            VisitedNodeList.Add(node);
        }
        /// <summary>
        /// Collects the head and its ancestors, stopping before the node whose Previous is null.
        /// For example, a chain A to B to root yields A and B but not the root.
        /// </summary>
        private static IEnumerable<GraphNode> Suffixes(GraphNode head)
        {
            var list = new List<GraphNode>();
            while ( head.Previous!=null )
            {
                list.Add(head);
                head = head.Previous;
            }
            return list;
        }
        public IEnumerable<GraphNode> VisitedNodes
        {
            get{ return _visitedNodesDict.Keys; }
        }
        /// <summary>
        /// Runs only once: _extended makes later calls return at once, so nodes recorded afterwards
        /// never reach the dictionary. Each suffix node is stored a single time.
        /// </summary>
        public void GenerateNodes()
        {
            if ( _extended )
                return;
            foreach ( var visitedNode in VisitedNodeList )
            {
                foreach ( var suffixNode in Suffixes(visitedNode) )
                {
                    if ( !_visitedNodesDict.ContainsKey(suffixNode) )
                        _visitedNodesDict.Add(suffixNode, 0);
                }
            }
            _extended = true;
        }
        /// <summary>
        /// Return whether query tree contains node.
        /// </summary>
        public bool ContainsNode(GraphNode node)
        {
            return _visitedNodesDict.ContainsKey(node);
        }
        #endregion
    }
}
