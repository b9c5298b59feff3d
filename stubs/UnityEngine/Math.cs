// Stand-in for the Unity engine: the vector, rotation and clamping maths the game's scripts use.
using System;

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

    public struct Vector3 : IEquatable<Vector3>
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        /// <summary>
        /// Equals here is approximate like ==, within 1e-5 of distance, while Unity's
        /// Vector3.Equals compares x, y and z exactly.
        /// </summary>
        public bool Equals(Vector3 other) => this == other;
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            if (distance <= maxDistanceDelta || distance == 0f)
                return target;
            return current + toTarget * (maxDistanceDelta / distance);
        }
    }

    // Held as Euler angles in degrees, applied as Unity does: z, then x, then y.
    public struct Quaternion
    {
        float x, y, z;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { x = x, y = y, z = z };

        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            float rz = rotation.z * MathF.PI / 180f, rx = rotation.x * MathF.PI / 180f, ry = rotation.y * MathF.PI / 180f;
            v = new Vector3(v.x * MathF.Cos(rz) - v.y * MathF.Sin(rz), v.x * MathF.Sin(rz) + v.y * MathF.Cos(rz), v.z);
            v = new Vector3(v.x, v.y * MathF.Cos(rx) - v.z * MathF.Sin(rx), v.y * MathF.Sin(rx) + v.z * MathF.Cos(rx));
            return new Vector3(v.x * MathF.Cos(ry) + v.z * MathF.Sin(ry), v.y, -v.x * MathF.Sin(ry) + v.z * MathF.Cos(ry));
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
    }
}
