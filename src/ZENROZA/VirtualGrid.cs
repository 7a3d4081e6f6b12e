using System.Collections.Generic;
using UnityEngine;

namespace ZENROZA
{
    /// <summary>
    /// The sea's navigation grid, 21 x 21 cells of one world unit centred on this object. A cell's
    /// cost is 0 when free, 0.5 while a ship passes and 1 when blocked.
    /// </summary>
    public class VirtualGrid : MonoBehaviour
    {
        public const int Size = 21;

        public static VirtualGrid I;

        readonly float[,] costs = new float[Size, Size];

        void Awake()
        {
            I = this;
        }

        public bool IsPointInGrid(Point p)
        {
            return p.X >= 0 && p.X < Size && p.Y >= 0 && p.Y < Size;
        }

        public float Cost(Point p)
        {
            return costs[p.X, p.Y];
        }

        public void SetCost(Point p, float cost)
        {
            costs[p.X, p.Y] = cost;
        }

        public Vector3 FindPositionAtPoint(Point p)
        {
            var centre = transform.position;
            return new Vector3(centre.x + p.X - Size / 2, centre.y + p.Y - Size / 2, centre.z);
        }

        static readonly Point[] Steps = { new Point(0, 1), new Point(1, 0), new Point(0, -1), new Point(-1, 0) };

        /// <summary>
        /// A* over the grid: the cells from "from" (index 0, which may be blocked) to "to". Blocked
        /// cells are not entered, except the goal when enterBlockedGoal is set, or any of them when
        /// crossBlocked is set. Entering a cell costs 1 plus the cell's cost, so paths avoid the
        /// cells other ships hold. With no path, only the start cell is returned.
        /// </summary>
        public static List<Point> AStarPath(Point from, Point to, bool enterBlockedGoal, bool crossBlocked)
        {
            var grid = I;
            var cameFrom = new Dictionary<Point, Point>();
            var gScore = new Dictionary<Point, float> { [from] = 0 };
            var open = new List<Point> { from };
            var closed = new HashSet<Point>();

            while (open.Count > 0)
            {
                var current = open[0];
                float best = gScore[current] + Heuristic(current, to);
                foreach (var p in open)
                {
                    float f = gScore[p] + Heuristic(p, to);
                    if (f < best)
                    {
                        best = f;
                        current = p;
                    }
                }
                if (current.Equals(to))
                {
                    var path = new List<Point> { current };
                    while (cameFrom.ContainsKey(current))
                    {
                        current = cameFrom[current];
                        path.Insert(0, current);
                    }
                    return path;
                }
                open.Remove(current);
                closed.Add(current);

                foreach (var step in Steps)
                {
                    var next = current + step;
                    if (!grid.IsPointInGrid(next) || closed.Contains(next)) continue;
                    float cost = grid.Cost(next);
                    bool blocked = cost >= 1f;
                    if (blocked && !crossBlocked && !(enterBlockedGoal && next.Equals(to))) continue;
                    float tentative = gScore[current] + 1f + cost;
                    if (gScore.TryGetValue(next, out float known) && tentative >= known) continue;
                    cameFrom[next] = current;
                    gScore[next] = tentative;
                    if (!open.Contains(next)) open.Add(next);
                }
            }
            return new List<Point> { from };
        }

        static float Heuristic(Point a, Point b)
        {
            return Mathf.Abs(a.X - b.X) + Mathf.Abs(a.Y - b.Y);
        }
    }
}
