// Stand-in for the Unity engine: value types and math (Vector2, Vector3, Quaternion, Mathf, Color,
// ColorUtility, Bounds, Random).
using System;
using System.Globalization;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);

        public float sqrMagnitude => x * x + y * y;
        public float magnitude => Mathf.Sqrt(sqrMagnitude);

        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public override bool Equals(object o) { return o is Vector2 v && x == v.x && y == v.y; }
        public override int GetHashCode() { return HashCode.Combine(x, y); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 positiveInfinity => new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => Mathf.Sqrt(sqrMagnitude);
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Cross(Vector3 a, Vector3 b) {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object o) { return o is Vector3 v && x == v.x && y == v.y && z == v.z; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            Vector3 n = axis.normalized;
            float h = angle * Mathf.Deg2Rad / 2, s = Mathf.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(h));
        }

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }
        public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

        public Vector3 eulerAngles {
            get {
                float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
                float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
                float ex = Mathf.Asin(Mathf.Clamp(-m12, -1, 1)), ey, ez;
                if (Mathf.Abs(m12) < 0.99999f) {
                    ey = Mathf.Atan2(m02, m22);
                    ez = Mathf.Atan2(m10, m11);
                } else {
                    float m20 = 2 * (x * z - w * y), m00 = 1 - 2 * (y * y + z * z);
                    ey = Mathf.Atan2(-m20, m00);
                    ez = 0;
                }
                return new Vector3(Deg(ex), Deg(ey), Deg(ez));
            }
        }

        static float Deg(float rad) {
            float d = rad * Mathf.Rad2Deg % 360f;
            if (d < 0) d += 360f;
            return d > 359.9999f || d < 0.0001f ? 0 : d;
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
            t = Mathf.Clamp01(t);
            float d = Dot(a, b);
            if (d < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
            float wa, wb;
            if (d > 0.9995f) { wa = 1 - t; wb = t; } else {
                float th = (float)Math.Acos(d), s = Mathf.Sin(th);
                wa = Mathf.Sin((1 - t) * th) / s; wb = Mathf.Sin(t * th) / s;
            }
            Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float n = Mathf.Sqrt(Dot(q, q));
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public override bool Equals(object o) { return o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w); }
    }

    public static class Mathf {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 57.29578f;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Asin(float f) { return (float)Math.Asin(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0, 1); }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color clear => new Color(0, 0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
        public static Color cyan => new Color(0, 1, 1);

        /// <summary>
        /// Each channel must lie within 1e-5 here; Unity compares two colors as Vector4 values, by
        /// the squared length of their difference, so near the limit the two tests can disagree.
        /// </summary>
        public static bool operator ==(Color x, Color y) {
            return Mathf.Abs(x.r - y.r) < 1e-5f && Mathf.Abs(x.g - y.g) < 1e-5f && Mathf.Abs(x.b - y.b) < 1e-5f && Mathf.Abs(x.a - y.a) < 1e-5f;
        }
        public static bool operator !=(Color x, Color y) { return !(x == y); }

        public override bool Equals(object o) { return o is Color c && r == c.r && g == c.g && b == c.b && a == c.a; }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public static class ColorUtility {
        // "#RGB", "#RGBA", "#RRGGBB" or "#RRGGBBAA".
        public static bool TryParseHtmlString(string html, out Color color) {
            color = Color.white;
            // Only the '#' forms are parsed here, so a name such as "red" gives false and leaves
            // color white; Unity's TryParseHtmlString also accepts a fixed set of color names.
            if (html == null || !html.StartsWith("#")) return false;
            string h = html.Substring(1);
            if (h.Length == 3 || h.Length == 4) {
                string x = "";
                foreach (char c in h) x += new string(c, 2);
                h = x;
            }
            if (h.Length == 6) h += "FF";
            if (h.Length != 8 || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
            color = new Color((v >> 24 & 255) / 255f, (v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
            return true;
        }
    }

    public struct Bounds {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents => size * 0.5f;

        public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
    }

    public static class Random {
        /// <summary>
        /// The fixed seed 0 makes every run give the same sequence until InitState is called; Unity
        /// seeds its generator anew at startup, so its values vary between runs.
        /// </summary>
        static System.Random rng = new System.Random(0);

        /// <summary>
        /// This seeds System.Random, so a given seed yields a different sequence here than the same
        /// seed passed to Unity's InitState.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }

        public static float Range(float minInclusive, float maxInclusive) {
            // NextDouble stays below 1, so maxInclusive is reached here only through float
            // rounding; Unity's float Range can return maxInclusive itself.
            return minInclusive + (maxInclusive - minInclusive) * (float)rng.NextDouble();
        }

        public static int Range(int minInclusive, int maxExclusive) {
            return maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
        }
    }
}
