// Stand-in for Unity's value types (UnityEngine): only the members the scripts call. Rotations are
// about z only, as in this 2D game.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		/// <summary>
		/// Only z is used and x and y are ignored, unlike Unity, which rotates about all three
		/// axes.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) => AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float h = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}
		/// <summary>
		/// x and y always come out 0 here, where Unity reports all three angles.
		/// </summary>
		public Vector3 eulerAngles => new Vector3(0, 0, Mathf.Repeat(2 * Mathf.Atan2(z, w) * Mathf.Rad2Deg, 360));
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color(0, 0, 0);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class ColorUtility
	{
		public static bool TryParseHtmlString(string s, out Color c)
		{
			c = new Color(0, 0, 0, 0);
			uint v;
			// Only #RRGGBB and #RRGGBBAA are accepted; Unity also takes #RGB, #RGBA and names such
			// as red.
			if (s == null || !s.StartsWith("#") || (s.Length != 7 && s.Length != 9)
			    || !uint.TryParse(s.Substring(1), NumberStyles.HexNumber, null, out v))
				return false;
			if (s.Length == 7) v = (v << 8) | 0xFF;
			c = new Color((v >> 24) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f, Deg2Rad = 0.01745329f;
		public static float Abs(float f) => Math.Abs(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
		public static float Repeat(float t, float len) => t - (float)Math.Floor(t / len) * len;
		public static float Round(float f) => (float)Math.Round(f);
	}

	public static class Random
	{
		static System.Random rnd = new System.Random();
		/// <summary>
		/// NextDouble stays below 1, so max is never returned, while Unity's float Range can return
		/// max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)rnd.NextDouble() * (max - min);
		public static int Range(int min, int max) => rnd.Next(min, max);
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }
	public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint }
	public enum RuntimePlatform { WindowsEditor, LinuxPlayer }
	public enum SystemLanguage { English, French, German, Italian, Russian, Spanish, Ukrainian, Unknown }
	public enum ForceMode2D { Force, Impulse }

	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }
}
