/*
 * Shows unscaled time since the start, minus paused spans, as m:ss; PauseTimer opens and closes
 * those spans, and Update redraws only while unpaused.
 */
using UnityEngine;

namespace Zaltarex.UI {

	/// <summary>Shows the time passed since its start time as minutes and seconds; pausing holds it.</summary>
	public class CountUpText : MonoBehaviour {

		private float startTime;
		/// <summary>
		/// -1 means not paused; any other value is the unscaledTime at which pausing began.
		/// </summary>
		private float pausedAt = -1f;
		private float pausedTotal;

		protected virtual float GetStartTime () {
			return startTime;
		}

		public void ResetCounter () {
			startTime = Time.unscaledTime;
			pausedTotal = 0f;
			pausedAt = -1f;
			Show();
		}

		public void PauseTimer (bool pause) {
			if (pause && pausedAt < 0f) {
				pausedAt = Time.unscaledTime;
			} else if (!pause && pausedAt >= 0f) {
				pausedTotal += Time.unscaledTime - pausedAt;
				pausedAt = -1f;
			}
		}

		protected void Update () {
			if (pausedAt < 0f)
				Show();
		}

		private void Show () {
			// E.g. 125.7 seconds elapsed floors to 125, shown as 2:05.
			int seconds = Mathf.FloorToInt(Time.unscaledTime - GetStartTime() - pausedTotal);
			TextComponent.Set(gameObject, (seconds / 60) + ":" + (seconds % 60).ToString("00"));
		}
	}
}
