/*
 * Flips ReplayKitManager.IsMicrophoneEnabled and reads its on state back from it, so the button
 * shows whatever that property returns after the write.
 */
using Zaltarex.UI;

namespace Zaltarex.Engagement.Screencast.UI
{
	// Toggle broadcast-in-progress microphone recording
	public class ToggleBroadcastMicrophoneButton : ToggleButton
    {
		protected override void Toggle() {
			ReplayKitManager.IsMicrophoneEnabled = !ReplayKitManager.IsMicrophoneEnabled;
		}

		protected override bool IsOn { get { return ReplayKitManager.IsMicrophoneEnabled; } }
	}
}
