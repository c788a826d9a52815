/*
 * Count-up text whose start point is ReplayKitManager.RecordingStartTime.
 */
using Zaltarex.UI;

namespace Zaltarex.Engagement.Screencast.UI
{
	public class RecordingTimer : CountUpText
    {
		protected override float GetStartTime() {
			return ReplayKitManager.RecordingStartTime;
		}

	}
}
