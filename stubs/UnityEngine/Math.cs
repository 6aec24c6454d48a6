// Stand-in for the Unity engine's math types: vectors, quaternions, colours, bounds, Mathf, Random and AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
        }

        public void Scale(Vector3 scale)
        {
            x *= scale.x;
            y *= scale.y;
            z *= scale.z;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>Turns z degrees about the z axis, then x about the x axis, then y about the y axis.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        }

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Mathf.Deg2Rad / 2;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        internal Vector3 Rotate(Vector3 v)
        {
            Quaternion r = this * new Quaternion(v.x, v.y, v.z, 0) * Inverse(this);
            return new Vector3(r.x, r.y, r.z);
        }

        /// <summary>The angles that Euler takes, each in [0, 360).</summary>
        internal Vector3 EulerAngles()
        {
            double m02 = 2 * (x * z + w * y), m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
            double m12 = 2 * (y * z - w * x), m22 = 1 - 2 * (x * x + y * y), m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
            double ax = Math.Asin(Math.Max(-1, Math.Min(1, -m12))), ay, az;
            if (Math.Abs(m12) < 0.99999)
            {
                ay = Math.Atan2(m02, m22);
                az = Math.Atan2(m10, m11);
            }
            else
            {
                ay = Math.Atan2(-m20, m00);
                az = 0;
            }
            return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
        }

        static float Degrees(double radians)
        {
            double d = radians * 180 / Math.PI % 360;
            return (float)(d < 0 ? d + 360 : d);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;

        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Clamp01(float value) { return Math.Max(0f, Math.Min(1f, value)); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0f; }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>Stand-in for the engine's seed: the same seed gives the same values.</summary>
        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>
        /// Built on NextDouble, so it never returns 1, whereas Unity's Random.value can return both
        /// 0 and 1; for the same seed the values also differ from Unity's.
        /// </summary>
        public static float value { get { return (float)random.NextDouble(); } }

        /// <summary>From min up to, not including, max.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public enum WrapMode
    {
        Clamp,
        Loop
    }

    /// <summary>Keys added with AddKey or Linear are joined by straight lines; EaseInOut's keys have
    /// flat tangents, so it eases in and out.</summary>
    public class AnimationCurve
    {
        readonly List<float[]> keys = new List<float[]>();
        public WrapMode preWrapMode, postWrapMode;

        /// <summary>
        /// A key at a time that already has one is inserted after it, unlike Unity's AddKey, which
        /// adds nothing and returns -1 for such a time.
        /// </summary>
        public void AddKey(float time, float value)
        {
            AddKey(time, value, float.NaN);
        }

        void AddKey(float time, float value, float tangent)
        {
            int i = keys.FindIndex(k => k[0] > time);
            keys.Insert(i < 0 ? keys.Count : i, new[] { time, value, tangent });
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var curve = new AnimationCurve();
            curve.AddKey(timeStart, valueStart);
            curve.AddKey(timeEnd, valueEnd);
            return curve;
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var curve = new AnimationCurve();
            curve.AddKey(timeStart, valueStart, 0);
            curve.AddKey(timeEnd, valueEnd, 0);
            return curve;
        }

        public float Evaluate(float time)
        {
            if (keys.Count == 0) return 0;
            float[] first = keys[0], last = keys[keys.Count - 1];
            float length = last[0] - first[0];
            // Only Loop wraps here, and every other mode holds the end keys' values; Unity's
            // PingPong mode has no counterpart in this stub.
            bool loop = time < first[0] ? preWrapMode == WrapMode.Loop : postWrapMode == WrapMode.Loop;
            if (loop && length > 0)
            {
                time = first[0] + (time - first[0]) % length;
                if (time < first[0]) time += length;
            }
            if (time <= first[0]) return first[1];
            if (time >= last[0]) return last[1];
            int i = keys.FindIndex(k => k[0] > time);
            float[] a = keys[i - 1], b = keys[i];
            float dt = b[0] - a[0], s = (time - a[0]) / dt, slope = (b[1] - a[1]) / dt;
            float ta = float.IsNaN(a[2]) ? slope : a[2], tb = float.IsNaN(b[2]) ? slope : b[2];
            float s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a[1] + (s3 - 2 * s2 + s) * dt * ta + (-2 * s3 + 3 * s2) * b[1] + (s3 - s2) * dt * tb;
        }
    }
}
