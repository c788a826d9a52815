/*
 * Drawable shown only when the base allows it and ScreenRecordingProxy reports recording support.
 */
using Zaltarex.UI;


namespace Zaltarex.Engagement.Screencast.UI
{
	public class ShowIfScreenRecordingSupported : DrawableBase
    {
		public override bool ShouldDraw() {
			return base.ShouldDraw() && ScreenRecordingProxy.IsRecordingSupported;
		}
	}
}
