/*
 * Toggle that counts as on while a broadcast is not paused, so toggling from on pauses the
 * broadcast and toggling from off resumes it.
 */
using Zaltarex.UI;

namespace Zaltarex.Engagement.Screencast.UI
{
	public class PauseResumeBroadcastButton : ToggleButton
    {
		protected override void Toggle() {
			if (IsOn) {
				ReplayKitManager.PauseBroadcast();
			} else {
				ReplayKitManager.ResumeBroadcast();
			}
		}

		protected override bool IsOn { get { return !ReplayKitManager.IsBroadcastingPaused; } }
	}
}
