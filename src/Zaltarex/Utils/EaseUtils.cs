namespace Zaltarex.Utils
{
	/// <summary>Easing curves over normalized time: each maps 0 to 0 and 1 to 1.</summary>
	public static class EaseUtils
	{
		/// <summary>Starts slow and speeds up.</summary>
		public static float EaseIn(float t)
		{
			return t * t;
		}

		/// <summary>Starts fast, passes the end by a little (about 4%) and settles back on it.</summary>
		public static float EaseOutOvershoot1(float t)
		{
			const float overshoot = 1f;
			t -= 1f;
			return 1f + (overshoot + 1f) * t * t * t + overshoot * t * t;
		}
	}
}
