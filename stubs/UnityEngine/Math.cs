// Stand-in for the engine's math types (not the real engine): vectors and rotations handed on to
// System.Numerics, whose conventions match the engine's.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator *(float f, Vector3 a) { return a * f; }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Angle(Vector3 a, Vector3 b)
		{
			float m = a.magnitude * b.magnitude;
			return m < 1e-10f ? 0 : (float)(Math.Acos(Math.Clamp(Dot(a, b) / m, -1f, 1f)) * 180 / Math.PI);
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			// Turns the direction and blends the length, as the engine does.
			t = Math.Clamp(t, 0f, 1f);
			float ma = a.magnitude, mb = b.magnitude, angle = Angle(a, b) * (float)Math.PI / 180;
			if (ma < 1e-5f || mb < 1e-5f || angle < 1e-4f || angle > Math.PI - 1e-4f) return Lerp(a, b, t);
			Vector3 na = a / ma, nb = b / mb, s = (nb - na * (float)Math.Cos(angle)).normalized;
			return (na * (float)Math.Cos(angle * t) + s * (float)Math.Sin(angle * t)) * (ma + (mb - ma) * t);
		}
		internal N.Vector3 N { get { return new N.Vector3(x, y, z); } }
		internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		public static Quaternion identity { get { return new Quaternion { q = N.Quaternion.Identity }; } }
		public static Quaternion Euler(float x, float y, float z)
		{
			const float r = (float)Math.PI / 180;
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * r, x * r, z * r) };
		}
		public Vector3 eulerAngles
		{
			get
			{
				// The engine's order: z, then x, then y; each angle in 0..360.
				N.Quaternion a = q.W == 0 && q.X == 0 && q.Y == 0 && q.Z == 0 ? N.Quaternion.Identity : q;
				double sx = Math.Clamp(2 * (a.W * a.X - a.Y * a.Z), -1.0, 1.0);
				double x = Math.Asin(sx), y, z;
				if (Math.Abs(sx) > 0.9999) { y = Math.Atan2(-2 * (a.X * a.Z - a.W * a.Y), 1 - 2 * (a.Y * a.Y + a.Z * a.Z)); z = 0; }
				else
				{
					y = Math.Atan2(2 * (a.W * a.Y + a.X * a.Z), 1 - 2 * (a.X * a.X + a.Y * a.Y));
					z = Math.Atan2(2 * (a.W * a.Z + a.X * a.Y), 1 - 2 * (a.X * a.X + a.Z * a.Z));
				}
				return new Vector3(Deg(x), Deg(y), Deg(z));
			}
		}
		static float Deg(double rad) { float d = (float)(rad * 180 / Math.PI) % 360; return d < 0 ? d + 360 : d; }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { q = a.q * b.q }; }
		public static Vector3 operator *(Quaternion a, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.N, a.q)); }
		public static Quaternion Inverse(Quaternion a) { return new Quaternion { q = N.Quaternion.Inverse(a.q) }; }
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return new Quaternion { q = N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0f, 1f)) }; }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return new Quaternion { q = N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0f, 1f)) }; }
		public static Quaternion LookRotation(Vector3 forward)
		{
			N.Vector3 z = N.Vector3.Normalize(forward.N), x = N.Vector3.Cross(N.Vector3.UnitY, z);
			if (forward.magnitude < 1e-5f || x.Length() < 1e-5f) return identity;
			x = N.Vector3.Normalize(x);
			N.Vector3 y = N.Vector3.Cross(z, x);
			var m = new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1);
			return new Quaternion { q = N.Quaternion.CreateFromRotationMatrix(m) };
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color yellow { get { return new Color { r = 1, g = 0.92f, b = 0.016f, a = 1 }; } }
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}
}
