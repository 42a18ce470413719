// Stand-in for the Unity engine's maths (UnityEngine.Vector3, Quaternion, Mathf): the members the
// scripts call, doing the real vector and rotation work.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        /// <summary>This vector with length 1, or zero where it is too short to have a direction.</summary>
        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;

        /// <summary>Interpolates from a to b, t clamped to 0..1.</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0f, 1f);

        /// <summary>v less its part along normal.</summary>
        public static Vector3 ProjectOnPlane(Vector3 v, Vector3 normal)
        {
            Vector3 unit = normal.normalized;
            return v - unit * Dot(v, unit);
        }

        /// <summary>Degrees from one direction to the other, 0 to 180, negative where the turn about axis is the other way.</summary>
        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
        {
            float lengths = from.magnitude * to.magnitude;
            float angle = lengths < 1e-15f ? 0f : MathF.Acos(Mathf.Clamp(Dot(from, to) / lengths, -1f, 1f)) * 180f / MathF.PI;
            var cross = new Vector3(from.y * to.z - from.z * to.y, from.z * to.x - from.x * to.z, from.x * to.y - from.y * to.x);
            return Dot(axis, cross) < 0f ? -angle : angle;
        }

        private static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public override string ToString() => Format("F2", x, y, z);

        internal static string Format(string format, params float[] values) =>
            "(" + string.Join(", ", Array.ConvertAll(values, v => v.ToString(format, CultureInfo.InvariantCulture))) + ")";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x; this.y = y; this.z = z; this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Turns angle degrees about axis.</summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized * MathF.Sin(angle * Deg2Rad / 2f);
            return new Quaternion(n.x, n.y, n.z, MathF.Cos(angle * Deg2Rad / 2f));
        }

        /// <summary>Degrees about z, then about x, then about y, the engine's order.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        /// <summary>Spherical interpolation along the shorter arc, t clamped to 0..1.</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            float sign = dot < 0f ? -1f : 1f;
            float theta = MathF.Acos(Mathf.Clamp(dot * sign, 0f, 1f));
            // Nearly equal rotations are blended linearly, where the sine below would vanish.
            float wa = theta < 1e-4f ? 1f - t : MathF.Sin((1f - t) * theta) / MathF.Sin(theta);
            float wb = (theta < 1e-4f ? t : MathF.Sin(t * theta) / MathF.Sin(theta)) * sign;
            var q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        /// <summary>The angle in degrees, 0 to 360, and the axis this rotation turns about.</summary>
        public void ToAngleAxis(out float angle, out Vector3 axis)
        {
            float cos = Mathf.Clamp(w, -1f, 1f);
            angle = 2f * MathF.Acos(cos) / Deg2Rad;
            float sin = MathF.Sqrt(1f - cos * cos);
            axis = sin < 1e-6f ? Vector3.right : new Vector3(x / sin, y / sin, z / sin);
        }

        /// <summary>Turns by b, then by a.</summary>
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0f) * Inverse(q);
            return new Vector3(turned.x, turned.y, turned.z);
        }

        public override string ToString() => Vector3.Format("F5", x, y, z, w);

        private const float Deg2Rad = MathF.PI / 180f;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }
}
