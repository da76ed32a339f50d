/*
 * Tree node for searching the graph: a vertex can wrap a GraphNode, whose ToString becomes its
 * Keyword. It holds a parent link and a child list, which every constructor creates empty.
 */
using System.Collections.Generic;

namespace Melrono.Bot.Siml.Graph
{
	/// <summary>
	/// This class represents a node to implement bidirectional search in the graph.
	/// </summary>
	public class Vertex
	{
		#region Fields
		private Vertex _parent;
		private readonly GraphNode _graphNode;
		private string _key;
		private List<Vertex> _childList;
		#endregion

		#region Constructors
		internal Vertex()
		{
			Children=new List<Vertex>();
		}
		internal Vertex(GraphNode node)
			:this()
		{
			_graphNode=node;
			// Keyword is copied from the node once here; afterwards it is a plain settable
			// property.
			Keyword=node.ToString();
		}

		#endregion

        #region Properties
		internal Vertex Parent
		{
			get{ return _parent; }
			set{ _parent=value; }
		}
		internal GraphNode GraphNode
		{
			get{ return _graphNode; }
		}
		#endregion

		#region Methods

		internal void AddChild(Vertex child)
		{
			var node=GraphNode;
			// The only case that adds a child is an empty list on a vertex that wraps no graph
			// node.
			if(Children.Count==0 && node==null) Children.Add(child);
			foreach(var v in Children) 
			{
				var childNode=v.GraphNode;
				var otherNode=child.GraphNode;
			}
		}

		public string Keyword
		{
			get{ return _key; }
			set{ _key=value; }
		}

		public List<Vertex> Children
		{
			get{return _childList;}
			set{_childList=value;}
		}
		#endregion
	}
}
