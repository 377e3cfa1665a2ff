// Stand-in for the Unity engine's value types and maths (namespace UnityEngine), not Unity's code: only the
// members that the game's scripts, play/ and tests call. See README.md.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0)
		{
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		internal static Vector3 Unscale(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		public override string ToString()
		{
			// Unlike Unity, which prints one or two decimals, this stub rounds each component to a
			// whole number.
			return string.Format("({0:0}, {1:0}, {2:0})", x, y, z);
		}
	}

	/// <summary>Kept, not applied: the stand-in has no rotations.</summary>
	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}

		public override string ToString()
		{
			return string.Format("RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	/// <summary>Setting a min or max edge moves that edge only, as in Unity.</summary>
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Rect(Rect source) : this(source.x, source.y, source.width, source.height)
		{
		}

		public float xMin { get { return x; } set { width += x - value; x = value; } }
		public float yMin { get { return y; } set { height += y - value; y = value; } }
		public float xMax { get { return x + width; } set { width = value - x; } }
		public float yMax { get { return y + height; } set { height = value - y; } }

		public override string ToString()
		{
			// Unity labels the fields, as in "(x:0.00, y:0.00, width:0.00, height:0.00)". This
			// stub prints four bare numbers, and the tests compare rect strings in this shorter
			// form.
			return string.Format("({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", x, y, width, height);
		}
	}

	/// <summary>No renderer applies it, so it holds nothing.</summary>
	public struct Matrix4x4
	{
		public static Matrix4x4 TRS(Vector3 translation, Quaternion rotation, Vector3 scale)
		{
			// Unity builds the translation, rotation and scale into the matrix. This stub ignores
			// all three arguments and returns an empty matrix.
			return new Matrix4x4();
		}
	}

	public static class Mathf
	{
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static int seed { set { generator = new System.Random(value); } }

		/// <summary>max is excluded; a range with max not above min gives min.</summary>
		public static int Range(int min, int max)
		{
			return max > min ? generator.Next(min, max) : min;
		}

		public static float value { get { return (float)generator.NextDouble(); } }
	}

	public enum KeyCode { M }

	public enum ForceMode { Impulse, Acceleration }

	public enum ScaleMode { ScaleToFit }
}
