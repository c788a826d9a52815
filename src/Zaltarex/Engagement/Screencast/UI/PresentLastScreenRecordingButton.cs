/*
 * Button whose click passes on to ScreenRecordingProxy.PresentLastRecording.
 */
using Zaltarex.UI;

namespace Zaltarex.Engagement.Screencast.UI
{
	public class PresentLastScreenRecordingButton : NormalButton
    {
		public override void OnClick() {
			ScreenRecordingProxy.PresentLastRecording();
		}
	}
}
