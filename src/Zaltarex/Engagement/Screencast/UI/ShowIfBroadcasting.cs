/*
 * Drawable shown only when ReplayKitManager's broadcasting state equals showIfBroadcasting, so
 * setting the flag false inverts it.
 */
using Zaltarex.UI;

namespace Zaltarex.Engagement.Screencast.UI
{
	public class ShowIfBroadcasting : DrawableBase
    {
		public bool showIfBroadcasting = true;

		public override bool ShouldDraw() {
			return base.ShouldDraw() && ReplayKitManager.IsBroadcasting == showIfBroadcasting;
		}
	}
}
