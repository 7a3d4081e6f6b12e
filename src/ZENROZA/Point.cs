/*
 * Integer grid cell with value equality, offset addition, Euclidean distance and an "X,Y" text
 * form that FromString reads back, so cells serve as dictionary keys and as saved text.
 */
using System;

namespace ZENROZA
{
    /// <summary>
    /// A cell of the virtual grid. Saved games store it as text, "X,Y".
    /// </summary>
    [Serializable]
    public struct Point : IEquatable<Point>
    {
        public int X;
        public int Y;

        public static readonly Point North = new Point(0, 1);
        public static readonly Point East = new Point(1, 0);
        public static readonly Point West = new Point(-1, 0);

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static Point operator +(Point a, Point b)
        {
            return new Point(a.X + b.X, a.Y + b.Y);
        }

        public float Distance(Point other)
        {
            // For example, (0,0) to (3,4) gives 5.
            return (float)Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));
        }

        public bool Equals(Point other)
        {
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is Point other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Different cells can share a hash, e.g. (0,31) and (1,0) both give 31; Equals then
            // tells them apart.
            return X * 31 + Y;
        }

        public override string ToString()
        {
            return X + "," + Y;
        }

        public static Point FromString(string s)
        {
            // Only the ToString form parses: with no comma, parts[1] throws, and a non-integer
            // part makes int.Parse throw.
            var parts = s.Split(',');
            return new Point(int.Parse(parts[0]), int.Parse(parts[1]));
        }
    }
}
