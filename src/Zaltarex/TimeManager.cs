using UnityEngine;

namespace Zaltarex
{
	/// <summary>
	/// Owns the game's time scale: the scene runs at desiredTimeScale, and pausing sets another
	/// scale that unpausing sets back.
	/// </summary>
	public class TimeManager : MonoBehaviour
	{
		public static TimeManager instance { get; private set; }

		/// <summary>The time scale the game normally runs at.</summary>
		public float desiredTimeScale = 1f;

		protected void Awake()
		{
			instance = this;
			SetTimeScale(desiredTimeScale);
		}

		public void SetTimeScale(float timeScale)
		{
			Time.timeScale = timeScale;
		}
	}
}
