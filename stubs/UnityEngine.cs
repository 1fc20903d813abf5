// A stand-in for Unity's UnityEngine, so that the Unity scripts build and run outside Unity.
// The math is computed for real, with Unity's conventions; the scene is a plain list of game objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        internal static Vector3 cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        /// <summary>
        /// A zero vector gives NaN components in this stub, since its length is 0; Unity's
        /// normalized gives the zero vector when the magnitude is near zero.
        /// </summary>
        internal Vector3 normalized()
        {
            float length = new Vector4(x, y, z, 0).magnitude;
            return new Vector3(x / length, y / length, z / length);
        }

        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z + w * w); }
        }
    }

    public struct Quaternion
    {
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

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        private static Quaternion angleAxis(float degrees, float ax, float ay, float az)
        {
            float half = degrees * Mathf.PI / 360;
            float sin = (float)Math.Sin(half);
            return new Quaternion(ax * sin, ay * sin, az * sin, (float)Math.Cos(half));
        }

        // turns about z, then x, then y
        public static Quaternion Euler(float x, float y, float z)
        {
            return angleAxis(y, 0, 1, 0) * angleAxis(x, 1, 0, 0) * angleAxis(z, 0, 0, 1);
        }

        // the rotation whose z axis is forward and whose y axis is upwards made square to it
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 axis_z = forward.normalized();
            Vector3 axis_x = Vector3.cross(upwards, axis_z).normalized();
            Vector3 axis_y = Vector3.cross(axis_z, axis_x);

            float trace = axis_x.x + axis_y.y + axis_z.z;
            if (trace > 0)
            {
                float s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((axis_y.z - axis_z.y) / s, (axis_z.x - axis_x.z) / s, (axis_x.y - axis_y.x) / s, s / 4);
            }
            if (axis_x.x > axis_y.y && axis_x.x > axis_z.z)
            {
                float s = (float)Math.Sqrt(1 + axis_x.x - axis_y.y - axis_z.z) * 2;
                return new Quaternion(s / 4, (axis_y.x + axis_x.y) / s, (axis_z.x + axis_x.z) / s, (axis_y.z - axis_z.y) / s);
            }
            if (axis_y.y > axis_z.z)
            {
                float s = (float)Math.Sqrt(1 + axis_y.y - axis_x.x - axis_z.z) * 2;
                return new Quaternion((axis_y.x + axis_x.y) / s, s / 4, (axis_z.y + axis_y.z) / s, (axis_z.x - axis_x.z) / s);
            }
            float s_z = (float)Math.Sqrt(1 + axis_z.z - axis_x.x - axis_y.y) * 2;
            return new Quaternion((axis_z.x + axis_x.z) / s_z, (axis_z.y + axis_y.z) / s_z, s_z / 4, (axis_x.y - axis_y.x) / s_z);
        }

        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
        }
    }

    // m<row><column>, acting on column vectors; the fields lie column by column, as Unity's do
    public struct Matrix4x4
    {
        public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

        internal float this[int row, int column]
        {
            get { return Unsafe.Add(ref m00, row + column * 4); }
            set { Unsafe.Add(ref m00, row + column * 4) = value; }
        }

        public static Matrix4x4 identity
        {
            get { return new Matrix4x4() { m00 = 1, m11 = 1, m22 = 1, m33 = 1 }; }
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 result = new Matrix4x4();
            for (int row = 0; row < 4; row++)
                for (int column = 0; column < 4; column++)
                    for (int k = 0; k < 4; k++)
                        result[row, column] += a[row, k] * b[k, column];
            return result;
        }

        public static Matrix4x4 Translate(Vector3 vector)
        {
            Matrix4x4 result = identity;
            result.m03 = vector.x;
            result.m13 = vector.y;
            result.m23 = vector.z;
            return result;
        }

        public static Matrix4x4 Scale(Vector3 vector)
        {
            return new Matrix4x4() { m00 = vector.x, m11 = vector.y, m22 = vector.z, m33 = 1 };
        }

        public static Matrix4x4 Rotate(Quaternion q)
        {
            Matrix4x4 result = identity;
            result.m00 = 1 - 2 * (q.y * q.y + q.z * q.z);
            result.m01 = 2 * (q.x * q.y - q.z * q.w);
            result.m02 = 2 * (q.x * q.z + q.y * q.w);
            result.m10 = 2 * (q.x * q.y + q.z * q.w);
            result.m11 = 1 - 2 * (q.x * q.x + q.z * q.z);
            result.m12 = 2 * (q.y * q.z - q.x * q.w);
            result.m20 = 2 * (q.x * q.z - q.y * q.w);
            result.m21 = 2 * (q.y * q.z + q.x * q.w);
            result.m22 = 1 - 2 * (q.x * q.x + q.y * q.y);
            return result;
        }

        // Gauss-Jordan elimination with partial pivoting; a singular matrix gives zero, as Unity's does
        public Matrix4x4 inverse
        {
            get
            {
                Matrix4x4 left = this;
                Matrix4x4 result = identity;
                for (int column = 0; column < 4; column++)
                {
                    int pivot = column;
                    for (int row = column + 1; row < 4; row++)
                        if (Math.Abs(left[row, column]) > Math.Abs(left[pivot, column]))
                            pivot = row;
                    if (left[pivot, column] == 0)
                        return new Matrix4x4();
                    for (int k = 0; k < 4; k++)
                    {
                        (left[column, k], left[pivot, k]) = (left[pivot, k], left[column, k]);
                        (result[column, k], result[pivot, k]) = (result[pivot, k], result[column, k]);
                    }
                    float divisor = left[column, column];
                    for (int k = 0; k < 4; k++)
                    {
                        left[column, k] /= divisor;
                        result[column, k] /= divisor;
                    }
                    for (int row = 0; row < 4; row++)
                    {
                        float factor = left[row, column];
                        if (row == column || factor == 0)
                            continue;
                        for (int k = 0; k < 4; k++)
                        {
                            left[row, k] -= factor * left[column, k];
                            result[row, k] -= factor * result[column, k];
                        }
                    }
                }
                return result;
            }
        }

        public Vector3 MultiplyPoint(Vector3 point)
        {
            float w = m30 * point.x + m31 * point.y + m32 * point.z + m33;
            return new Vector3(
                (m00 * point.x + m01 * point.y + m02 * point.z + m03) / w,
                (m10 * point.x + m11 * point.y + m12 * point.z + m13) / w,
                (m20 * point.x + m21 * point.y + m22 * point.z + m23) / w);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }
    }

    public class Mesh
    {
        /// <summary>
        /// These arrays are stored and handed back as they are, so changes a caller makes show
        /// through; Unity's vertices, triangles and normals getters return copies.
        /// </summary>
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector3[] normals { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // the button that the host clicks is the one that is true
    public static class GUILayout
    {
        public static string clicked;

        public static bool Button(string text)
        {
            return text == clicked;
        }
    }

    public class Object
    {
        public string name { get; set; }

        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            // The clone keeps only the source's name, tag, position, rotation and scale, with no
            // parent or components; Unity appends "(Clone)" to the name and copies the components
            // too.
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            return copy;
        }

        public static void DestroyImmediate(Object obj)
        {
            GameObject.scene.Remove((GameObject)obj);
        }
    }

    public class Transform
    {
        public Transform parent { get; set; }
        /// <summary>
        /// position is kept apart from parent in this stub, so setting a parent never changes it;
        /// in Unity, position is in world space and is worked out through the parent chain.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal bool isPrefabAsset;

        public string tag { get; set; }
        public Transform transform { get; } = new Transform();

        public GameObject(string name)
        {
            // tag stays null until it is set, whereas a new Unity GameObject is tagged "Untagged".
            this.name = name;
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            // No Awake runs here, unlike Unity, which calls Awake on a MonoBehaviour as
            // AddComponent adds it; the component is also not stored on the object.
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            return component;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that matches nothing gives an empty array here even if it was never defined;
            // Unity throws for a tag that is not defined.
            return scene.FindAll(obj => obj.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
    }
}
