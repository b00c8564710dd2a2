// Stand-in for the Unity engine: math types (plain re-implementation for running the game's scripts without Unity).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }


        /// <summary>Moves from a to b by t, with t held to 0..1.</summary>
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() =>
            "(" + x.ToString("F2", CultureInfo.InvariantCulture) + ", " + y.ToString("F2", CultureInfo.InvariantCulture) + ")";
    }

    public struct Vector3 : IEquatable<Vector3>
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

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);

        public float magnitude => (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z);

        /// <summary>Moves from a to b by t, with t held to 0..1.</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        /// <summary>Steps from current straight towards target by at most maxDistanceDelta, never past it.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            if (distance == 0f || distance <= maxDistanceDelta)
            {
                return target;
            }
            return current + toTarget / distance * maxDistanceDelta;
        }

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        /// <summary>Equal when the two lie within a tiny distance of each other (float noise is ignored).</summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            float dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public bool Equals(Vector3 other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
        public override bool Equals(object other) => other is Vector3 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public override string ToString() =>
            "(" + x.ToString("F2", CultureInfo.InvariantCulture) + ", " + y.ToString("F2", CultureInfo.InvariantCulture) + ", "
            + z.ToString("F2", CultureInfo.InvariantCulture) + ")";
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;

        public static float Pow(float f, float p) => (float)Math.Pow(f, p);

        /// <summary>Rounds to the nearest whole number; a value halfway between goes to the even one.</summary>
        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float Abs(float f) => Math.Abs(f);

        public static float Clamp(float value, float min, float max) => value < min ? min : (value > max ? max : value);
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);


    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>Starts the sequence again from the seed, so the same seed gives the same numbers.</summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>A whole number from min up to but not including max (min when the range is empty).</summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return generator.Next(min, max);
        }

        /// <summary>A number from min to max, both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>A number from 0 to 1, both ends included.</summary>
        public static float value => (float)(generator.Next() / (double)(int.MaxValue - 1));
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            float length = direction.magnitude;
            this.direction = length > 0f ? direction / length : direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
        public float distance;
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>A curve through keys sorted by time, read by straight lines between neighbouring keys.</summary>
    public class AnimationCurve
    {
        private readonly List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>A copy of the keys in time order; setting replaces them all.</summary>
        public Keyframe[] keys
        {
            get => keyList.ToArray();
            set
            {
                keyList.Clear();
                if (value != null)
                {
                    keyList.AddRange(value);
                }
                keyList.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }


        /// <summary>The curve's value at time t: 0 with no keys, the end keys' values outside them.</summary>
        public float Evaluate(float t)
        {
            if (keyList.Count == 0)
            {
                return 0f;
            }
            Keyframe first = keyList[0];
            Keyframe last = keyList[keyList.Count - 1];
            if (t <= first.time)
            {
                return first.value;
            }
            if (t >= last.time)
            {
                return last.value;
            }
            for (int i = 1; i < keyList.Count; i++)
            {
                Keyframe right = keyList[i];
                if (t <= right.time)
                {
                    Keyframe left = keyList[i - 1];
                    float span = right.time - left.time;
                    if (span <= 0f)
                    {
                        return right.value;
                    }
                    return left.value + (right.value - left.value) * ((t - left.time) / span);
                }
            }
            return last.value;
        }
    }
}
