using System.Collections.Generic;
using UnityEngine;

namespace Zaltarex.Utils
{
	/// <summary>
	/// Random picks, drawn from UnityEngine.Random except between OverrideSeed and ResumeSeed,
	/// when they come from a generator of their own seeded with the given number.
	/// </summary>
	public static class RandomUtils
	{
		private static System.Random seededRandom;

		public static float Range(MathsUtils.FloatRange range)
		{
			return Range(range.min, range.max);
		}

		/// <summary>Both ends included, as in IntRange.IsInRange.</summary>
		public static int Range(MathsUtils.IntRange range)
		{
			return Range(range.min, range.max + 1);
		}

		public static Vector2 Range(MathsUtils.Vector2Range range)
		{
			return new Vector2(Range(range.min.x, range.max.x), Range(range.min.y, range.max.y));
		}

		/// <summary>A random item among those from startIndex on.</summary>
		public static T ChooseRandom<T>(this IList<T> list, int startIndex = 0)
		{
			return list[Range(startIndex, list.Count)];
		}

		/// <summary>True with the given chance (0 never, 1 always).</summary>
		public static bool RandBool(this float chance)
		{
			return Value() < chance;
		}

		public static bool RandBool()
		{
			return RandBool(0.5f);
		}

		/// <summary>
		/// The picks that follow repeat for the same seed, until ResumeSeed goes back to
		/// UnityEngine.Random, whose sequence is left where it was.
		/// </summary>
		public static void OverrideSeed(int seed)
		{
			seededRandom = new System.Random(seed);
		}

		public static void ResumeSeed()
		{
			seededRandom = null;
		}

		private static float Value()
		{
			return seededRandom != null ? (float)seededRandom.NextDouble() : Random.value;
		}

		/// <summary>min to max, max excluded.</summary>
		private static int Range(int min, int max)
		{
			if (seededRandom == null)
			{
				return Random.Range(min, max);
			}
			return max <= min ? min : seededRandom.Next(min, max);
		}

		private static float Range(float min, float max)
		{
			if (seededRandom == null)
			{
				return Random.Range(min, max);
			}
			return min + (max - min) * (float)seededRandom.NextDouble();
		}
	}
}
