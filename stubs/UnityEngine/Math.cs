// Stand-in for the game engine, which can't be had here: its vector, colour and rectangle values,
// Mathf and Random, with the members the game scripts call.
using System;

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

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y); }
		}

		public void Normalize()
		{
			float m = magnitude;
			if (m > 1e-5f)
			{
				x /= m;
				y /= m;
			}
			else
			{
				x = 0;
				y = 0;
			}
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (a - b).magnitude;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static Vector2 operator *(float d, Vector2 a)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")";
		}
	}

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

		public static Vector3 up
		{
			get { return new Vector3(0, 1, 0); }
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	/// <summary>Only turns about z are used; the all-zero quaternion means no turn.</summary>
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

		internal float angle
		{
			get { return (x == 0 && y == 0 && z == 0 && w == 0) ? 0 : (float)(2 * Math.Atan2(z, w) * 180 / Math.PI); }
		}

		internal static Quaternion fromAngle(float degrees)
		{
			double half = degrees * Math.PI / 360;
			return new Quaternion(0, 0, (float)Math.Sin(half), (float)Math.Cos(half));
		}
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

		public static Color green
		{
			get { return new Color(0, 1, 0, 1); }
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Rad2Deg = 57.29578f;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		// Halves round to the even neighbour, as in the engine.
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

		// Ken Perlin's improved gradient noise in two dimensions, moved into [0, 1].
		static readonly int[] perm = buildPermutation();

		static int[] buildPermutation()
		{
			int[] p = new int[256];
			for (int i = 0; i < 256; i++)
			{
				p[i] = i;
			}
			System.Random shuffle = new System.Random(151);
			for (int i = 255; i > 0; i--)
			{
				int j = shuffle.Next(i + 1);
				int t = p[i];
				p[i] = p[j];
				p[j] = t;
			}
			int[] doubled = new int[512];
			for (int i = 0; i < 512; i++)
			{
				doubled[i] = p[i & 255];
			}
			return doubled;
		}

		static double fade(double t) { return t * t * t * (t * (t * 6 - 15) + 10); }

		static double grad(int hash, double x, double y)
		{
			switch (hash & 7)
			{
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}

		static double lerp(double t, double a, double b) { return a + t * (b - a); }

		public static float PerlinNoise(float x, float y)
		{
			double fx = Math.Floor(x);
			double fy = Math.Floor(y);
			int X = (int)((long)fx & 255);
			int Y = (int)((long)fy & 255);
			double dx = x - fx;
			double dy = y - fy;
			double u = fade(dx);
			double v = fade(dy);
			int a = perm[X] + Y;
			int b = perm[X + 1] + Y;
			double n = lerp(v,
				lerp(u, grad(perm[a], dx, dy), grad(perm[b], dx - 1, dy)),
				lerp(u, grad(perm[a + 1], dx, dy - 1), grad(perm[b + 1], dx - 1, dy - 1)));
			// The result is clamped to [0, 1] here, unlike Unity, whose noise may come out
			// slightly below 0 or slightly above 1.
			return Clamp((float)((n + 1) / 2), 0, 1);
		}
	}

	/// <summary>A xorshift generator; the seed can be set so that a run repeats.</summary>
	public static class Random
	{
		static uint s0, s1, s2, s3;
		static int currentSeed;

		static Random()
		{
			seed = Environment.TickCount;
		}

		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				s0 = (uint)value;
				s1 = s0 * 1812433253u + 1;
				s2 = s1 * 1812433253u + 1;
				s3 = s2 * 1812433253u + 1;
			}
		}

		static uint next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		/// <summary>In [0, 1], both ends included.</summary>
		public static float value
		{
			get { return (next() & 0x7FFFFF) / 8388607f; }
		}

		/// <summary>max included.</summary>
		public static float Range(float min, float max)
		{
			return min + value * (max - min);
		}

		/// <summary>max excluded; min when the range is empty.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return min + (int)(next() % (uint)(max - min));
		}
	}
}
