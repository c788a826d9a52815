/*
 * Treats recording as active only while ScreenRecordingProxy records and no broadcast runs, and
 * shows when that matches showIfRecording.
 */
using Zaltarex.UI;

namespace Zaltarex.Engagement.Screencast.UI
{
	public class ShowIfScreenRecording : DrawableBase
    {
		public bool showIfRecording = true;

		public override bool ShouldDraw() {
			return base.ShouldDraw() && (ScreenRecordingProxy.IsRecording && !ReplayKitManager.IsBroadcasting) == showIfRecording;
		}
	}
}
