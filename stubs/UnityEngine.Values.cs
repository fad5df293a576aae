// Stand-in for the Unity engine's value types (UnityEngine): the members that src/ and the other stand-ins use.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
        public static Vector3 operator *(float k, Vector3 a) { return a * k; }
        public static Vector3 operator *(Vector3 a, int k) { return a * (float)k; }
        /// <summary>
        /// Equal when the squared distance is under 1e-8, a looser tolerance than Unity's 1e-10.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-8f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        internal static Vector3 Unscale(Vector3 a, Vector3 s) { return new Vector3(Div(a.x, s.x), Div(a.y, s.y), Div(a.z, s.z)); }
        static float Div(float a, float b) { return b == 0f ? a : a / b; }
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    /// <summary>
    /// Holds only Euler angles, with none of the x, y, z, w components or rotation math of Unity's
    /// Quaternion.
    /// </summary>
    public struct Quaternion
    {
        internal Vector3 eulerAngles;
        internal Quaternion(Vector3 euler) { eulerAngles = euler; }
        public static Quaternion identity { get { return new Quaternion(Vector3.zero); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f); } }
        public static Color LerpUnclamped(Color p, Color q, float t)
        {
            return new Color(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
        }
        /// <summary>
        /// Equal when each channel rounds to the same two decimals, so 0.499 and 0.501 match,
        /// unlike Unity's tiny squared-distance tolerance.
        /// </summary>
        public static bool operator ==(Color p, Color q) { return p.ToString() == q.ToString(); }
        public static bool operator !=(Color p, Color q) { return !(p == q); }
        public override bool Equals(object o) { return o is Color && this == (Color)o; }
        public override int GetHashCode() { return ToString().GetHashCode(); }
        public override string ToString() { return string.Format("rgba({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
    }
}
