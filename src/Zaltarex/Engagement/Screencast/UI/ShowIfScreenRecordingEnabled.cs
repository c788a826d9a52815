/*
 * Drawable shown when ScreenRecordingProxy.IsRecordingEnabled equals showIfEnabled, so setting the
 * flag false shows it while recording is off.
 */
using Zaltarex.UI;


namespace Zaltarex.Engagement.Screencast.UI
{
	public class ShowIfScreenRecordingEnabled : DrawableBase
    {
		public bool showIfEnabled = true;

		public override bool ShouldDraw() {
			return base.ShouldDraw() && ScreenRecordingProxy.IsRecordingEnabled == showIfEnabled;
		}
	}
}
