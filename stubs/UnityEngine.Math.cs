// Stand-in for the Unity engine's value types (UnityEngine): vectors, rotations kept as Euler angles,
// matrices that carry a translation, and Mathf.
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

        public static Vector2 zero => default;
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        private Vector3 euler;

        public static Quaternion identity => default;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { euler = euler };

        /// <summary>Each angle in 0..360, as the engine reports them.</summary>
        public Vector3 eulerAngles => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));

        private static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public struct Matrix4x4
    {
        private Vector3 translation;

        public static Matrix4x4 Translate(Vector3 vector) => new Matrix4x4 { translation = vector };
        /// <summary>
        /// Only a translation is kept, so MultiplyPoint just shifts the point and * adds offsets;
        /// Unity's Matrix4x4 also rotates and scales.
        /// </summary>
        public Vector3 MultiplyPoint(Vector3 point) => point + translation;
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => Translate(a.translation + b.translation);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }
}
