// Stand-in for the Unity engine's value types: Vector3, Quaternion, Color, Mathf, Random.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new(0, 0, 0);
		public static Vector3 one => new(1, 1, 1);
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 forward => new(0, 0, 1);

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public float sqrMagnitude => x * x + y * y + z * z;

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		/// <summary>
		/// Equals uses the approximate == here, while Unity's Vector3.Equals compares the
		/// components exactly.
		/// </summary>
		public bool Equals(Vector3 other) => this == other;
		public override bool Equals(object? obj) => obj is Vector3 v && this == v;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	[Serializable]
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

		public static Quaternion identity => new(0, 0, 0, 1);
	}

	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black => new(0, 0, 0, 1);
		public static Color white => new(1, 1, 1, 1);
		public static Color gray => new(0.5f, 0.5f, 0.5f, 1);

		public float grayscale => 0.299f * r + 0.587f * g + 0.114f * b;

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator *(Color c, float d) => new(c.r * d, c.g * d, c.b * d, c.a * d);
		public static Color operator *(float d, Color c) => c * d;
		public static Color operator *(Color a, Color b) => new(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
		public static Color operator +(Color a, Color b) => new(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);

		public static bool operator ==(Color a, Color b) =>
			MathF.Abs(a.r - b.r) < 1e-5f && MathF.Abs(a.g - b.g) < 1e-5f && MathF.Abs(a.b - b.b) < 1e-5f && MathF.Abs(a.a - b.a) < 1e-5f;

		public static bool operator !=(Color a, Color b) => !(a == b);
		public bool Equals(Color other) => this == other;
		public override bool Equals(object? obj) => obj is Color c && this == c;
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	public static class ColorUtility
	{
		/// <summary>Reads #RGB, #RGBA, #RRGGBB and #RRGGBBAA, and a few colour names.</summary>
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = default;
			if (string.IsNullOrEmpty(htmlString)) return false;
			// Only these five names are read here, while Unity accepts a longer list of colour
			// names.
			if (htmlString[0] != '#')
			{
				switch (htmlString.ToLowerInvariant())
				{
					case "white": color = Color.white; return true;
					case "black": color = Color.black; return true;
					case "red": color = new Color(1, 0, 0); return true;
					case "green": color = new Color(0, 1, 0); return true;
					case "blue": color = new Color(0, 0, 1); return true;
					default: return false;
				}
			}

			string hex = htmlString.Substring(1);
			if (hex.Length is 3 or 4)
			{
				var expanded = "";
				foreach (char c in hex) expanded += new string(c, 2);
				hex = expanded;
			}

			if (hex.Length is not (6 or 8)) return false;
			if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value)) return false;
			if (hex.Length == 6) value = (value << 8) | 0xFF;
			color = new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
			return true;
		}
	}

	public static class Mathf
	{
		public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float InverseLerp(float a, float b, float v) => a != b ? Clamp01((v - a) / (b - a)) : 0f;

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		public static float MoveTowards(float current, float target, float maxDelta) =>
			MathF.Abs(target - current) <= maxDelta ? target : current + MathF.Sign(target - current) * maxDelta;

		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Abs(float v) => MathF.Abs(v);
		public static int CeilToInt(float v) => (int)MathF.Ceiling(v);
		public static int RoundToInt(float v) => (int)MathF.Round(v, MidpointRounding.ToEven);
	}

	public static class Random
	{
		private static System.Random s_random = new();

		public static void InitState(int seed) => s_random = new System.Random(seed);
		/// <summary>
		/// NextDouble never returns 1, while Unity's Random.value can. A seed given to InitState
		/// also gives a different sequence from the one Unity's generator gives.
		/// </summary>
		public static float value => (float)s_random.NextDouble();
	}
}
