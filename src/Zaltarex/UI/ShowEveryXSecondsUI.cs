using UnityEngine;

namespace Zaltarex.UI
{
	/// <summary>
	/// Lets its UI be drawn at most once every X seconds: after StartTimer it stays hidden until
	/// the seconds have passed in real time. OverridePersist keeps it hidden for good.
	/// </summary>
	public class ShowEveryXSecondsUI : DrawableBase
	{
		[SerializeField]
		float seconds = 300f;

		float timerStartTime = float.NegativeInfinity;
		bool hiddenForGood;

		public override bool ShouldDraw()
		{
			return base.ShouldDraw() && !hiddenForGood && Time.realtimeSinceStartup - timerStartTime >= seconds;
		}

		public void StartTimer()
		{
			timerStartTime = Time.realtimeSinceStartup;
		}

		public void OverridePersist()
		{
			hiddenForGood = true;
		}
	}
}
