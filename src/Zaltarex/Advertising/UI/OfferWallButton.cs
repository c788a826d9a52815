/*
 * Button that opens the offer wall, and is drawn only while an offer wall can be shown.
 */
using UnityEngine;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex.Advertising.UI
{
	public class OfferWallButton : NormalDrawableButton {

		[EnumBasedString(typeof(AdsConfig.OfferWallPlacement))]
		public string placement;
		// if no OW, show message
		private const string NO_OW_MESSAGE_ID = "OWNotAvailable";
		private const string NO_OW_MESSAGE_TEXT = "Sorry,\\nno offer wall available at this time";

		public OfferWallButton() : base() { }

		public override bool ShouldDraw() {
			return base.ShouldDraw() && Ads.CanShowOfferWall();
		}

		public override void OnClick() {
			// If the wall became unavailable after drawing, the button hides itself and shows a
			// localized notice instead.
			if (!Ads.CanShowOfferWall()) {
				// If no offer wall, hide and show a message
				Hide();
				UIManager.instance.ShowInfoLocalized(NO_OW_MESSAGE_TEXT, NO_OW_MESSAGE_ID, true, false);
				return;
			}
			// The None placement is sent as null; the field itself is overwritten, so later clicks
			// also pass null.
			if (placement == AdsConfig.OfferWallPlacement.None.ToString()) {
				placement = null;
			}
			Ads.ShowOfferWall(placement);
		}
	}
}
