// Stand-in for the Unity engine: Vector3 and Quaternion in Unity's conventions (Euler angles in
// degrees, applied Z, then X, then Y), worked out with System.Numerics.
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// No == operator is declared here, while Unity's Vector3 == counts very close vectors as
    /// equal.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }

        internal N.Vector3 numerics => new N.Vector3(x, y, z);

        public static Vector3 up => new Vector3(0, 1, 0);

        /// <summary>Zero for a vector too short to have a direction.</summary>
        public Vector3 normalized => numerics.Length() > 1e-5f ? new Vector3(N.Vector3.Normalize(numerics)) : new Vector3();

        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.numerics, b.numerics);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.numerics + b.numerics);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.numerics - b.numerics);
    }

    public struct Quaternion
    {
        const float Radians = System.MathF.PI / 180;

        public float x, y, z, w;

        Quaternion(N.Quaternion q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        N.Quaternion numerics => new N.Quaternion(x, y, z, w);

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        /// <summary>Each angle from 0 to 360.</summary>
        public Vector3 eulerAngles => new Vector3(
            Degrees(System.MathF.Asin(System.Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(System.MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(System.MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        static float Degrees(float radians) => (radians / Radians % 360 + 360) % 360;

        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians));

        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            return Euler(System.MathF.Asin(-f.y) / Radians, System.MathF.Atan2(f.x, f.z) / Radians, 0);
        }

        /// <summary>
        /// For opposite directions the quaternion built here has length zero and normalises to NaN,
        /// where Unity returns a half-turn.
        /// </summary>
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            var from = fromDirection.normalized.numerics;
            var to = toDirection.normalized.numerics;
            return new Quaternion(N.Quaternion.Normalize(new N.Quaternion(N.Vector3.Cross(from, to), 1 + N.Vector3.Dot(from, to))));
        }

        /// <summary>t is held between 0 and 1.</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(N.Quaternion.Slerp(a.numerics, b.numerics, System.Math.Clamp(t, 0, 1)));
    }
}
