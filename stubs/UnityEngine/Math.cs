// Stand-in for Unity's vector and rotation maths (not the engine): the members that src/ calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Vector3 also has == and !=, which treat vectors closer than 1e-5 as equal. This stub
    /// declares neither, so only the default struct Equals, an exact comparison, is available.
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

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public float sqrMagnitude => x * x + y * y + z * z;

        /// <summary>
        /// Zero for a vector shorter than 1e-5, as in Unity.
        /// </summary>
        public Vector3 normalized
        {
            get
            {
                float length = Mathf.Sqrt(sqrMagnitude);
                return length > 1e-5f ? this / length : zero;
            }
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// Unity's Quaternion also offers identity, Euler and the product of two quaternions. This stub
    /// has only the fields, eulerAngles and the rotation of a vector.
    /// </summary>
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

        /// <summary>
        /// Degrees, applied about z, then x, then y; read back in [0, 360).
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                // Entries of the rotation matrix, row then column.
                float m00 = 1f - 2f * (y * y + z * z), m02 = 2f * (x * z + w * y);
                float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z), m12 = 2f * (y * z - w * x);
                float m20 = 2f * (x * z - w * y), m22 = 1f - 2f * (x * x + y * y);
                float pitch = MathF.Asin(Mathf.Clamp(-m12, -1f, 1f));
                if (Mathf.Abs(m12) > 0.99999f)
                {
                    return Degrees(pitch, MathF.Atan2(-m20, m00), 0f);
                }
                return Degrees(pitch, MathF.Atan2(m02, m22), MathF.Atan2(m10, m11));
            }
            set
            {
                float half = Mathf.PI / 360f;
                float sx = Mathf.Sin(value.x * half), cx = Mathf.Cos(value.x * half);
                float sy = Mathf.Sin(value.y * half), cy = Mathf.Cos(value.y * half);
                float sz = Mathf.Sin(value.z * half), cz = Mathf.Cos(value.z * half);
                x = cy * sx * cz + sy * cx * sz;
                y = sy * cx * cz - cy * sx * sz;
                z = cy * cx * sz - sy * sx * cz;
                w = cy * cx * cz + sy * sx * sz;
            }
        }

        static Vector3 Degrees(float x, float y, float z)
        {
            return new Vector3(Wrap(x), Wrap(y), Wrap(z));
        }

        static float Wrap(float radians)
        {
            float degrees = radians * 180f / Mathf.PI % 360f;
            if (degrees <= 0f)
            {
                degrees += 360f;
            }
            return degrees >= 360f ? degrees - 360f : degrees;
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Tan(float f) => MathF.Tan(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
