/*
 * Button whose click asks EveryplayManager to play back the last recording.
 */
using Zaltarex.UI;

namespace Zaltarex.Engagement.Screencast.UI
{
	public class EveryplayReplayButton : NormalButton
    {
		public override void OnClick() {
			EveryplayManager.PlayLastRecording();
		}
	}
}
