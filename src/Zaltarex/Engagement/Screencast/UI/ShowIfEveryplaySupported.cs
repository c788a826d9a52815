/*
 * Drawable shown only when the base allows it and EveryplayManager reports recording support.
 */
using Zaltarex.UI;

namespace Zaltarex.Engagement.Screencast.UI
{
	public class ShowIfEveryplaySupported : DrawableBase
    {

		public override bool ShouldDraw() {
			return base.ShouldDraw() && EveryplayManager.IsRecordingSupported;
		}
	}
}
