// Stand-in for Unity's value types and math helpers: Vector2, Vector3, Quaternion (kept as Euler
// angles), Color, Rect, Mathf and Random (seedable with InitState).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>Holds Euler angles only: eulerAngles gives back what was set, each in [0, 360).</summary>
    public struct Quaternion
    {
        Vector3 euler;

        public static Quaternion identity => default;

        public static Quaternion Euler(Vector3 angles) => new Quaternion { euler = angles };

        public Vector3 eulerAngles
        {
            get => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
        }

        static float Wrap(float a)
        {
            a %= 360f;
            if (a < 0) a += 360f;
            return a >= 360f ? 0 : a;
        }
    }

    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);

        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public bool Equals(Color o) => this == o;
        public override bool Equals(object o) => o is Color c && this == c;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        public Vector2 position => new Vector2(x, y);
        public Vector2 size => new Vector2(width, height);
    }

    public static class Mathf
    {
        public const float Epsilon = float.Epsilon;

        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);

        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>Same seed, same sequence of draws.</summary>
        public static void InitState(int seed) => rng = new System.Random(seed);

        /// <summary>min included, max excluded; min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return rng.Next(min, max);
            return max + 1 + rng.Next(min - max);
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max)
        {
            float v = min + (max - min) * value;
            return min <= max ? Mathf.Clamp(v, min, max) : Mathf.Clamp(v, max, min);
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));
    }
}
