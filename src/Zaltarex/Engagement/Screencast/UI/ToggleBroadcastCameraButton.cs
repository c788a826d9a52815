/*
 * Toggle that flips ReplayKitManager.IsCameraEnabled and reads its on state back from the same
 * property.
 */
using Zaltarex.UI;

namespace Zaltarex.Engagement.Screencast.UI
{
	public class ToggleBroadcastCameraButton : ToggleButton
    {
		protected override void Toggle() {
			ReplayKitManager.IsCameraEnabled = !ReplayKitManager.IsCameraEnabled;
		}

		protected override bool IsOn { get { return ReplayKitManager.IsCameraEnabled; } }
	}
}
