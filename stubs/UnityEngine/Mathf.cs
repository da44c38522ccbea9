// Stand-in for Unity's engine helpers Mathf and Random.
using System;

namespace UnityEngine
{
	public struct Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Clamp01(float value) { return value < 0f ? 0f : (value > 1f ? 1f : value); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public sealed class Random
	{
		static System.Random random = new System.Random();

		// Makes the sequence repeatable.
		public static void InitState(int seed) { random = new System.Random(seed); }

		// The maximum is excluded (returns min when max <= min).
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

		// The maximum is included.
		public static float Range(float min, float max) { return min + (float)(random.Next() / (double)(int.MaxValue - 1)) * (max - min); }
	}
}
