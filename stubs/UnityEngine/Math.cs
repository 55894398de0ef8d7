// A stand-in for the Unity engine: vectors, rotations, colours, boxes and the camera's frustum test.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float X, float Y, float Z)
        {
            x = X;
            y = Y;
            z = Z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

        internal float this[int Axis] => Axis == 0 ? x : Axis == 1 ? y : z;

        public static Vector3 operator +(Vector3 A, Vector3 B) => new Vector3(A.x + B.x, A.y + B.y, A.z + B.z);
        public static Vector3 operator -(Vector3 A, Vector3 B) => new Vector3(A.x - B.x, A.y - B.y, A.z - B.z);
        public static Vector3 operator *(Vector3 A, float B) => new Vector3(A.x * B, A.y * B, A.z * B);

        internal static float Dot(Vector3 A, Vector3 B) => A.x * B.x + A.y * B.y + A.z * B.z;
        internal static Vector3 Cross(Vector3 A, Vector3 B) => new Vector3(A.y * B.z - A.z * B.y, A.z * B.x - A.x * B.z, A.x * B.y - A.y * B.x);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float X, float Y, float Z, float W)
        {
            x = X;
            y = Y;
            z = Z;
            w = W;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>
        /// Degrees about Z, then X, then Y.
        /// </summary>
        public static Quaternion Euler(Vector3 Angles) => Turn(Vector3.up, Angles.y) * Turn(new Vector3(1, 0, 0), Angles.x) * Turn(new Vector3(0, 0, 1), Angles.z);

        static Quaternion Turn(Vector3 Axis, float Degrees)
        {
            double Half = Degrees * Math.PI / 360;
            float Sin = (float)Math.Sin(Half);
            return new Quaternion(Axis.x * Sin, Axis.y * Sin, Axis.z * Sin, (float)Math.Cos(Half));
        }

        /// <summary>
        /// Faces Forward with the world's up kept up: a yaw and a pitch.
        /// </summary>
        public static Quaternion LookRotation(Vector3 Forward)
        {
            Vector3 F = Forward.normalized;
            double Degrees = 180 / Math.PI;
            return Euler(new Vector3((float)(-Math.Asin(Math.Clamp(F.y, -1, 1)) * Degrees), (float)(Math.Atan2(F.x, F.z) * Degrees), 0));
        }

        public static Quaternion Slerp(Quaternion A, Quaternion B, float T)
        {
            T = Mathf.Clamp(T, 0, 1);
            float Cos = A.x * B.x + A.y * B.y + A.z * B.z + A.w * B.w;
            float Sign = Cos < 0 ? -1 : 1;
            Cos *= Sign;
            float WeightA = 1 - T;
            float WeightB = T;
            if (Cos < 0.9995f)
            {
                double Angle = Math.Acos(Cos);
                WeightA = (float)(Math.Sin((1 - T) * Angle) / Math.Sin(Angle));
                WeightB = (float)(Math.Sin(T * Angle) / Math.Sin(Angle));
            }
            WeightB *= Sign;
            Quaternion Q = new Quaternion(A.x * WeightA + B.x * WeightB, A.y * WeightA + B.y * WeightB, A.z * WeightA + B.z * WeightB, A.w * WeightA + B.w * WeightB);
            float Length = (float)Math.Sqrt(Q.x * Q.x + Q.y * Q.y + Q.z * Q.z + Q.w * Q.w);
            return new Quaternion(Q.x / Length, Q.y / Length, Q.z / Length, Q.w / Length);
        }

        public static Quaternion Inverse(Quaternion Q) => new Quaternion(-Q.x, -Q.y, -Q.z, Q.w);

        public static Quaternion operator *(Quaternion A, Quaternion B)
        {
            return new Quaternion(
                A.w * B.x + A.x * B.w + A.y * B.z - A.z * B.y,
                A.w * B.y - A.x * B.z + A.y * B.w + A.z * B.x,
                A.w * B.z + A.x * B.y - A.y * B.x + A.z * B.w,
                A.w * B.w - A.x * B.x - A.y * B.y - A.z * B.z);
        }

        public static Vector3 operator *(Quaternion Q, Vector3 V)
        {
            Vector3 Axis = new Vector3(Q.x, Q.y, Q.z);
            Vector3 T = Vector3.Cross(Axis, V) * 2;
            return V + T * Q.w + Vector3.Cross(Axis, T);
        }
    }

    public static class Mathf
    {
        public static float Lerp(float A, float B, float T) => A + (B - A) * Clamp(T, 0, 1);
        public static float Clamp(float Value, float Min, float Max) => Value < Min ? Min : Value > Max ? Max : Value;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float R, float G, float B, float A = 1)
        {
            r = R;
            g = G;
            b = B;
            a = A;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color blue => new Color(0, 0, 1);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float X, float Y, float Width, float Height)
        {
            x = X;
            y = Y;
            width = Width;
            height = Height;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 Center, Vector3 Size)
        {
            center = Center;
            size = Size;
        }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        internal bool Overlaps(Bounds Other, bool IgnoreHeight = false)
        {
            for (int Axis = 0; Axis < 3; Axis++)
            {
                if (!(IgnoreHeight && Axis == 1) && (min[Axis] >= Other.max[Axis] || max[Axis] <= Other.min[Axis]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the segment from A to B passes through the box.
        /// </summary>
        internal bool Crosses(Vector3 A, Vector3 B)
        {
            float Enter = 0;
            float Leave = 1;
            for (int Axis = 0; Axis < 3; Axis++)
            {
                float Step = B[Axis] - A[Axis];
                if (Math.Abs(Step) < 1e-6f)
                {
                    if (A[Axis] < min[Axis] || A[Axis] > max[Axis])
                    {
                        return false;
                    }
                    continue;
                }
                float T1 = (min[Axis] - A[Axis]) / Step;
                float T2 = (max[Axis] - A[Axis]) / Step;
                Enter = Math.Max(Enter, Math.Min(T1, T2));
                Leave = Math.Min(Leave, Math.Max(T1, T2));
            }
            return Enter <= Leave;
        }
    }

    /// <summary>
    /// Points with Dot(normal, p) + distance >= 0 are on the inner side.
    /// </summary>
    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 Normal, Vector3 Point)
        {
            // The normal is stored as given, unlike Unity, which normalizes it. The frustum planes
            // here are built from unit vectors, so their distances still come out in world units.
            normal = Normal;
            distance = -Vector3.Dot(Normal, Point);
        }
    }

    public static class GeometryUtility
    {
        /// <summary>
        /// Left, right, bottom, top, near and far planes of the camera's view, facing inward.
        /// </summary>
        public static Plane[] CalculateFrustumPlanes(Camera Cam)
        {
            Vector3 At = Cam.transform.position;
            Quaternion Turn = Cam.transform.rotation;
            Vector3 Forward = Turn * new Vector3(0, 0, 1);
            Vector3 Up = Turn * Vector3.up;
            Vector3 Right = Turn * new Vector3(1, 0, 0);
            double Vertical = Cam.fieldOfView * Math.PI / 360;
            double Horizontal = Math.Atan(Math.Tan(Vertical) * Screen.width / Screen.height);
            float SinH = (float)Math.Sin(Horizontal);
            float CosH = (float)Math.Cos(Horizontal);
            float SinV = (float)Math.Sin(Vertical);
            float CosV = (float)Math.Cos(Vertical);
            return new[]
            {
                new Plane(Right * CosH + Forward * SinH, At),
                new Plane(Right * -CosH + Forward * SinH, At),
                new Plane(Up * CosV + Forward * SinV, At),
                new Plane(Up * -CosV + Forward * SinV, At),
                new Plane(Forward, At + Forward * Cam.nearClipPlane),
                new Plane(Forward * -1, At + Forward * Cam.farClipPlane),
            };
        }

        /// <summary>
        /// False when the box lies wholly outside one of the planes.
        /// </summary>
        public static bool TestPlanesAABB(Plane[] Planes, Bounds Box)
        {
            foreach (Plane P in Planes)
            {
                Vector3 Far = Box.center + new Vector3(Math.Sign(P.normal.x) * Box.extents.x, Math.Sign(P.normal.y) * Box.extents.y, Math.Sign(P.normal.z) * Box.extents.z);
                if (Vector3.Dot(P.normal, Far) + P.distance < 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
