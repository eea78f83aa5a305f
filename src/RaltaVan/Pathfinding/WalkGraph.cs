/*
 * Declares the events for walk-data loading and character walking, and a graph that wraps a list
 * of vertices as A* nodes. WalkGraph builds one node per vertex when it is constructed, so a
 * node's GraphIndex matches its vertex's position in Graph. Neighbours are wired afterwards by
 * list index. A search appends temporary start and end vertices, runs AStar over the node list,
 * and RemoveTemporaryNodesFromGraph takes them out again. ResetNodeData clears per-node values on
 * every node currently in the list.
 */
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Pathfinding
{
	public class WalkContainerDataEvent : Event
	{

		public const string EVENT_TYPE_DATA_LOADED = "xmlDataWasLoaded";

		public WalkContainerDataEvent(string type, bool bubbles = false, bool cancelable = false) : base(type, bubbles, null)
		{
		}

	}
	
	public class WalkEvent : Event
	{
        public const string WALKEVENT_TYPE_STARTED = "walkStarted";
		public const string WALKEVENT_TYPE_ARRIVED = "walkArrived";

		public const string WALKEVENT_TYPE_AREA_ENTER = "enter";
		public const string WALKEVENT_TYPE_AREA_LEAVE = "leave";

		public string areaID;
		public string charId;

		/// <summary>
		/// gID is stored as areaID. charId is not set by this constructor.
		/// </summary>
		public WalkEvent(string type, bool bubbles, string gID = "") : base(type, bubbles, null)
		{
			areaID = gID;
		}

	}

	

	public class WalkGraph
	{
		public AStarNode StartNode;
		public AStarNode EndNode;
		public List<PolyVertex> Graph;
		/// <summary>
		/// Position i here matches Graph[i] because both lists are appended together, in
		/// BuildAdjacencyList and in AddPointToAdjacencyList.
		/// </summary>
		private List<AStarNode> adjacencyList;
		private int startX;
		private int startY;

		public WalkGraph(List<PolyVertex> gGraph)
		{
			Graph = gGraph;
			adjacencyList = new List<AStarNode>();
			// BuildAdjacencyList appends nodes, so calling it again would add a second node for
			// each vertex.
			BuildAdjacencyList();
		}

		public void ResetNodeData()
		{
			for (int i = 0; i < adjacencyList.Count; i++)
			{
				AStarNode gNode = adjacencyList[i];
				gNode.ResetValues();
			}
		}

		/// <summary>
		/// Builds a new AStar over the current node list on each call. StartNode and EndNode must
		/// first be set through AddStartNodeToGraph and AddEndNodeToGraph.
		/// </summary>
		public List<AStarNode> SearchPath()
		{
			List<PolyVertex> linePointsInPolys = new List<PolyVertex>();
			var path = new AStar(adjacencyList);
			var result = path.Search(StartNode, EndNode);
			return result;
		}

		/// <summary>
		/// Only the node is flagged temporary. RemoveTemporaryNodesFromGraph drops the vertex from
		/// Graph only if the PolyVertex's own IsTemporary is set.
		/// </summary>
		public void AddStartNodeToGraph(PolyVertex gPoint)
		{
			StartNode = AddPointToAdjacencyList(gPoint);
			StartNode.IsTemporary = true;
		}

		public void AddEndNodeToGraph(PolyVertex gPoint)
		{
			EndNode = AddPointToAdjacencyList(gPoint);
			EndNode.IsTemporary = true;
		}

		public void RemoveTemporaryNodesFromGraph()
		{
			// Iterates backwards so that RemoveAt does not shift elements that have not been
			// visited yet.
			for (int i = Graph.Count - 1; i >= 0; i--)
			{
				if (Graph [i].IsTemporary)
				{
					Graph.RemoveAt(i);
				}
			}

			// StartNode and EndNode must both still be in the adjacency list, because IndexOf
			// returns -1 for a missing node and RemoveAt(-1) throws.
			RemoveFromAdjacencyList(StartNode);
			RemoveFromAdjacencyList(EndNode);
		}

		public void BuildAdjacencyList()
		{
			for (int i = 0; i < Graph.Count; i++)
			{
				AStarNode gANode = new AStarNode();
				gANode.GraphIndex = i;
				gANode.Position = new Vector2(Graph[i].x, Graph[i].y);
				adjacencyList.Add(gANode);
			}
		}

		public void RemoveFromAdjacencyList(AStarNode gNode)
		{
			for (int i = 0; i < adjacencyList.Count; i++)
			{
				AStarNode tempNode = adjacencyList[i];

				for (int j = 0; j < tempNode.Neighbours.Count; j++)
				{
					if (tempNode.Neighbours [j] == gNode)
					{
						tempNode.Neighbours.RemoveAt(j);
					}
				}
			}

			int removeIndex = adjacencyList.IndexOf(gNode);
			adjacencyList.RemoveAt(removeIndex);
		}

		public AStarNode AddPointToAdjacencyList(PolyVertex gPoint)
		{
			Graph.Add(gPoint);
			AStarNode gANode = new AStarNode();
			// The new vertex is the last entry in Graph; for example, with 10 vertices already
			// present it gets index 10.
			gANode.GraphIndex = Graph.Count - 1;
			gANode.Position = new Vector2(gPoint.x, gPoint.y);
			adjacencyList.Add(gANode);

			return gANode;
		}

		/// <summary>
		/// gIndex and each entry of gNeighbours are positions in adjacencyList. Links are one-way:
		/// adding B to A does not add A to B, and repeated indices add the same neighbour again.
		/// </summary>
		public void SetNeighboursOfNode(int gIndex, List<int> gNeighbours)
		{
			AStarNode tempNode = adjacencyList[gIndex];

			for (int i = 0; i < gNeighbours.Count; i++)
			{
				tempNode.Neighbours.Add(adjacencyList[gNeighbours[i]]);
			}
		}

		public void AddNeighbourToNode(int gIndex, int gNeighbourIndex)
		{
			AStarNode tempNode = adjacencyList[gIndex];
			tempNode.Neighbours.Add(adjacencyList[gNeighbourIndex]);
		}

		public void PrintAdjacencyList()
		{
			var output = string.Empty;
			foreach (var connection in adjacencyList)
			{
				output = $"-{connection.GraphIndex}:";
				for (var j = 0; j < connection.Neighbours.Count; j++)
					output += $"{connection.Neighbours[j].GraphIndex},";
			}
		}
	}

    /// <summary>
    /// Pairs one vertex, or two when gB is given, with cost, walkability and parent fields.
    /// </summary>
    public class WalkGraphNode
    {
        public float F;
        public float G;
        public float H;
        /// <summary>
        /// Starts at 1, so costs are unscaled until something changes it.
        /// </summary>
        public float CostMultiplier = 1f;
        public int Walkable;
        public WalkGraphNode Parent;
        public PolyVertex VertexA;
        public PolyVertex VertexB;
        public int VertexIndex;
        public int Index;
        public WalkGraphNode(PolyVertex gA, PolyVertex gB = null)
        {
            VertexA = gA;
            VertexB = gB;
        }
    }
}
