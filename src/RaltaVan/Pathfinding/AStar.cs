using System.Collections.Generic;
using UnityEngine;

namespace RaltaVan.Pathfinding
{
    /// <summary>
    ///     Gets a clumsy path between two points
    /// </summary>
    public class AStar
    {
        private List<AStarNode> list;
        private List<AStarNode> openArray;


        /// <summary>
        ///     AStar constructor
        /// </summary>
        /// <param name="gList">Already built graph list with all field and their neighbours</param>
        public AStar(List<AStarNode> gList)
        {
            _touched = new List<AStarNode>();
            list = gList;
        }

        private List<AStarNode> _touched;

        /// <summary>
        ///     Save all evaluated tiles during search
        /// </summary>
        /// <returns></returns>
        public List<AStarNode> EvaluatedTiles()
        {
            return _touched;
        }

        /// <summary>
        ///     Finds path from point start to point end. This method uses the euclidean distance metrics. This can be changed
        ///     if needed.
        /// </summary>
        /// <param name="start">Node on AStarNode graph list where you want to start</param>
        /// <param name="end">Node on AStarNode graph list where you want to end</param>
        /// <returns></returns>
        public List<AStarNode> Search(AStarNode start, AStarNode end)
        {
            // A non-null openArray means an earlier search ran. Every node it touched is reset
            // here, so stale scores, Closed flags and parents cannot leak into this search.
            if (openArray != null)
            {
                for (var i = _touched.Count - 1; i > -1; i--)
                {
                    _touched[i].F = 0;
                    _touched[i].G = 0;
                    _touched[i].H = 0;
                    _touched[i].Closed = false;
                    _touched[i].Visited = false;
                    _touched[i].Debug = string.Empty;
                    _touched[i].Parent = null;
                }
                _touched = new List<AStarNode>();
                openArray = new List<AStarNode>();
            }
            else
            {
                openArray = new List<AStarNode>();
            }

            // The start node is never marked Visited and gets no parent. Once it is closed,
            // neighbours skip it.
            openArray.Add(start);

            while (openArray.Count > 0)
            {
                // Sorting at the top of each pass also reorders nodes whose F changed after a
                // cheaper route was found.
                openArray.Sort();
                var openArrayItem = openArray[0];
                openArray.RemoveAt(0);

                // Nodes are matched by GraphIndex, not by reference.
                if (openArrayItem.GraphIndex == end.GraphIndex)
                {
                    var curr = openArrayItem;
                    var ret = new List<AStarNode>();
                    // Walking back stops at the node without a parent, so the start node is
                    // excluded from the result. If start equals end, the result is empty, the same
                    // as when no path exists.
                    while (curr.Parent != null)
                    {
                        ret.Add(curr);
                        curr = curr.Parent;
                    }
                    ret.Reverse();

                    return ret;
                }
                openArrayItem.Closed = true;
                _touched.Add(openArrayItem);

                var aNeighbours = openArrayItem.Neighbours;

                for (int i = 0, l = aNeighbours.Count; i < l; i++)
                {
                    var neighbour = aNeighbours[i];

                    if (neighbour.Closed) continue;

                    // Edge cost is the straight-line distance. G is stored truncated to int below,
                    // so for example 1.9 + 1.9 accumulates as 1 + 1.
                    var gScore = openArrayItem.G + Vector2.Distance(neighbour.Position, openArrayItem.Position);
                    var beenVisited = neighbour.Visited;

                    if (!beenVisited)
                    {
                        // only add if new
                        _touched.Add(neighbour);
                    }

                    // An already open node whose G improves gets its new parent and scores but is
                    // not added to the open list a second time.
                    if (!beenVisited || gScore < neighbour.G)
                    {
                        neighbour.Visited = true;
                        neighbour.Parent = openArrayItem;
                        neighbour.H = (int)Vector2.Distance(neighbour.Position, end.Position);
                        neighbour.G = (int)gScore;
                        neighbour.F = neighbour.G + neighbour.H;

                        if (!beenVisited)
                        {
                            openArray.Add(neighbour);
                            openArray.Sort();
                        }
                    }
                }
            }
            //no path
            return new List<AStarNode>();
        }
    }

    /// <summary>
    ///     AStar pathfinding node link to each other. Made like graph list.
    /// </summary>
    public class AStarNode : System.IComparable<AStarNode>
    {
        #region params and structure

        public int H;
        public int F;
        public int G;
        public bool Visited;
        public bool Closed;
        public int GraphIndex;
        public List<AStarNode> Neighbours;
        public bool IsTemporary;
        public Vector2 Position;
        public string Debug;
        public AStarNode Parent;
        public AStarNode Next;


        /// <summary>
        ///     Constructor
        /// </summary>
        public AStarNode()
        {
            Neighbours = new List<AStarNode>();
            IsTemporary = false;
        }

        #endregion

        public void ResetValues()
        {
            H = 0;
            F = 0;
            G = 0;
            Visited = false;
            Closed = false;
            Parent = null;
            Next = null;
        }

        /// <summary>
        /// Equal F values compare as 0, so the order among tied nodes after List.Sort is not
        /// guaranteed.
        /// </summary>
        public int CompareTo(AStarNode other)
        {
            if (F > other.F)
                return 1;

            if (F == other.F)
                return 0;

            if (F < other.F)
                return -1;

            return 1;
        }
    }
}
