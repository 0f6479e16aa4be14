// Stand-in for UnityEngine.Quaternion (Unity can't run here): rotations in Unity's conventions
// (degrees, Euler angles applied Z, then X, then Y), with System.Numerics doing the arithmetic.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Quaternion, this one defines no == or != operator. Rotations can only be
    /// compared through Equals or their fields, and those comparisons are exact rather than within
    /// Unity's small tolerance.
    /// </summary>
    public struct Quaternion
    {
        private const float Deg = (float)(180.0 / Math.PI);

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        public Vector3 eulerAngles
        {
            get
            {
                // Rows of the rotation matrix for R = Ry * Rx * Rz.
                float m02 = 2 * (x * z + w * y);
                float m10 = 2 * (x * y + w * z);
                float m11 = 1 - 2 * (x * x + z * z);
                float m12 = 2 * (y * z - w * x);
                float m22 = 1 - 2 * (x * x + y * y);
                float ex = (float)Math.Asin(Math.Clamp(-m12, -1f, 1f));
                float ey;
                float ez;
                if (Math.Abs(m12) < 0.9999f)
                {
                    ey = (float)Math.Atan2(m02, m22);
                    ez = (float)Math.Atan2(m10, m11);
                }
                else
                {
                    float m00 = 1 - 2 * (y * y + z * z);
                    float m20 = 2 * (x * z - w * y);
                    ey = (float)Math.Atan2(-m20, m00);
                    ez = 0;
                }
                return new Vector3(Wrap(ex * Deg), Wrap(ey * Deg), Wrap(ez * Deg));
            }
            set
            {
                this = Euler(value);
            }
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion Euler(float ex, float ey, float ez)
        {
            return AngleAxis(ey, Vector3.up) * AngleAxis(ex, Vector3.right) * AngleAxis(ez, Vector3.forward);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 unit = axis.normalized;
            return From(N.Quaternion.CreateFromAxisAngle(new N.Vector3(unit.x, unit.y, unit.z), angle / Deg));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            N.Vector3 f = N.Vector3.Normalize(new N.Vector3(forward.x, forward.y, forward.z));
            // A zero forward gives identity here, as in Unity, but without the message Unity logs.
            if (float.IsNaN(f.X))
            {
                return identity;
            }
            N.Vector3 r = N.Vector3.Cross(new N.Vector3(upwards.x, upwards.y, upwards.z), f);
            r = r.LengthSquared() < 1e-10f ? N.Vector3.Cross(N.Vector3.UnitY, f) : r;
            r = r.LengthSquared() < 1e-10f ? N.Vector3.UnitX : N.Vector3.Normalize(r);
            N.Vector3 u = N.Vector3.Cross(f, r);
            N.Matrix4x4 basis = new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
            return From(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(basis)));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return From(N.Quaternion.Lerp(a.ToNumerics(), b.ToNumerics(), Math.Clamp(t, 0f, 1f)));
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return From(N.Quaternion.Inverse(rotation.ToNumerics()));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return From(a.ToNumerics() * b.ToNumerics());
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            N.Vector3 turned = N.Vector3.Transform(new N.Vector3(point.x, point.y, point.z), rotation.ToNumerics());
            return new Vector3(turned.X, turned.Y, turned.Z);
        }

        internal Quaternion Normalized()
        {
            N.Quaternion q = ToNumerics();
            return q.LengthSquared() < 1e-12f ? identity : From(N.Quaternion.Normalize(q));
        }

        private N.Quaternion ToNumerics()
        {
            return new N.Quaternion(x, y, z, w);
        }

        private static Quaternion From(N.Quaternion q)
        {
            return new Quaternion(q.X, q.Y, q.Z, q.W);
        }

        private static float Wrap(float degrees)
        {
            float wrapped = degrees % 360f;
            if (wrapped < 0)
            {
                wrapped += 360f;
            }
            return wrapped >= 359.9995f ? 0 : wrapped + 0f;
        }
    }
}
