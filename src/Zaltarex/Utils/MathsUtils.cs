using System;
using UnityEngine;

namespace Zaltarex.Utils
{
	/// <summary>
	/// Maths helpers, the serializable range types, and setters for single transform channels.
	/// Helpers that callers also write as instance calls (e.g. `v.GetWithMagnitude(m)`) are
	/// extension methods.
	/// </summary>
	public static class MathsUtils
	{
		public const int SECONDS_IN_HOUR = 60 * 60;

		/// <summary>Both ends included.</summary>
		[Serializable]
		public struct FloatRange
		{
			public float min;
			public float max;

			public bool IsInRange(float value)
			{
				return min <= value && value <= max;
			}

			public float Clamp(float value)
			{
				return Mathf.Clamp(value, min, max);
			}
		}

		/// <summary>Both ends included.</summary>
		[Serializable]
		public struct IntRange
		{
			public int min;
			public int max;

			public bool IsInRange(int value)
			{
				return min <= value && value <= max;
			}
		}

		/// <summary>A box between two corners, each channel ranging on its own.</summary>
		[Serializable]
		public struct Vector2Range
		{
			public Vector2 min;
			public Vector2 max;
		}

		/// <summary>
		/// Moves a value from one number to another over a duration in game time. Reset starts a
		/// move; Update, called once a frame, returns the current value.
		/// </summary>
		public class Lerp
		{
			private float from;
			private float to;
			private float duration;
			private float startTime;

			public bool hasReachedTarget;

			public Lerp(float from, float to, float duration)
			{
				Reset(from, to, duration);
			}

			public void Reset(float from, float to, float duration)
			{
				this.from = from;
				this.to = to;
				this.duration = duration;
				startTime = Time.time;
				hasReachedTarget = false;
			}

			public float Update()
			{
				var t = duration > 0f ? (Time.time - startTime) / duration : 1f;
				if (t >= 1f)
				{
					hasReachedTarget = true;
					return to;
				}
				return Mathf.Lerp(from, to, t);
			}
		}

		/// <summary>A value as a function of x; subclasses give the function.</summary>
		[Serializable]
		public abstract class Formula
		{
			public float GetValue(float x)
			{
				return _GetValue(x);
			}

			protected abstract float _GetValue(float x);
		}

		public static bool Approximately(float a, float b, float tolerance)
		{
			return Mathf.Abs(a - b) <= tolerance;
		}

		/// <summary>Modulo that is never negative for a positive n: -1 mod 7 is 6.</summary>
		public static int Mod(this int value, int n)
		{
			var result = value % n;
			return result < 0 ? result + n : result;
		}

		/// <summary>Angle of the vector in degrees from the positive x axis, counterclockwise, in -180..180.</summary>
		public static float GetAngle(Vector2 vector)
		{
			return Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
		}

		/// <summary>The vector turned counterclockwise by the given degrees.</summary>
		public static Vector2 RotateInDegrees(Vector2 vector, float degrees)
		{
			var radians = degrees * Mathf.Deg2Rad;
			var cos = Mathf.Cos(radians);
			var sin = Mathf.Sin(radians);
			return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
		}

		/// <summary>Same direction, given length.</summary>
		public static Vector2 GetWithMagnitude(this Vector2 vector, float magnitude)
		{
			return vector.normalized * magnitude;
		}

		public static Vector2 MultiplyChannels(this Vector2 vector, float x, float y)
		{
			return new Vector2(vector.x * x, vector.y * y);
		}

		public static Vector2 MultiplyChannels(this Vector2 vector, Vector2 factors)
		{
			return new Vector2(vector.x * factors.x, vector.y * factors.y);
		}

		public static void SetScaleX(this Transform transform, float x)
		{
			var scale = transform.localScale;
			scale.x = x;
			transform.localScale = scale;
		}

		public static void SetScaleY(this Transform transform, float y)
		{
			var scale = transform.localScale;
			scale.y = y;
			transform.localScale = scale;
		}

		public static void SetAnchoredX(this RectTransform rectTransform, float x)
		{
			var position = rectTransform.anchoredPosition;
			position.x = x;
			rectTransform.anchoredPosition = position;
		}

		public static void SetAnchoredY(this RectTransform rectTransform, float y)
		{
			var position = rectTransform.anchoredPosition;
			position.y = y;
			rectTransform.anchoredPosition = position;
		}

		/// <summary>Back to the parent's origin, unrotated and unscaled.</summary>
		public static void ResetTransform(this Transform transform)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		}
	}
}
