// Stand-in of the Unity engine: Random.
using System;

namespace UnityEngine
{
	// Xorshift128 generator; seeded from the clock until InitState is called.
	public static class Random
	{
		static uint s_X;
		static uint s_Y;
		static uint s_Z;
		static uint s_W;
		static int s_Seed;

		static Random()
		{
			InitState(Environment.TickCount);
		}

		public static void InitState(int seed)
		{
			s_Seed = seed;
			s_X = (uint)seed;
			s_Y = s_X * 1812433253u + 1u;
			s_Z = s_Y * 1812433253u + 1u;
			s_W = s_Z * 1812433253u + 1u;
		}

		static uint NextUInt()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y;
			s_Y = s_Z;
			s_Z = s_W;
			s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
			return s_W;
		}

		public static float value
		{
			get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Max is exclusive; when max < min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (max > min)
				return (int)(min + NextUInt() % ((long)max - min));
			return (int)(min - NextUInt() % ((long)min - max));
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * 2f * MathF.PI;
				float radius = MathF.Sqrt(value);
				return new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = value * 2f - 1f;
				float angle = value * 2f * MathF.PI;
				float r = MathF.Sqrt(MathF.Max(0f, 1f - z * z));
				return new Vector3(MathF.Cos(angle) * r, MathF.Sin(angle) * r, z);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * MathF.Cbrt(value); }
		}

		public static Quaternion rotation
		{
			get
			{
				float u1 = value;
				float u2 = value * 2f * MathF.PI;
				float u3 = value * 2f * MathF.PI;
				float a = MathF.Sqrt(1f - u1);
				float b = MathF.Sqrt(u1);
				return new Quaternion(a * MathF.Sin(u2), a * MathF.Cos(u2), b * MathF.Sin(u3), b * MathF.Cos(u3));
			}
		}
	}
}
