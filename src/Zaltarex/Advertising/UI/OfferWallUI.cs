using UnityEngine;
using Zaltarex.UI;

namespace Zaltarex.Advertising.UI
{
	/// <summary>
	/// Is drawn only if an Offer Wall is available.
	/// </summary>
	public class OfferWallUI : DrawableBase
	{
		public bool showIfHasOfferWall = true;

		public override bool ShouldDraw() {
			// With showIfHasOfferWall false, this draws only when no offer wall is available.
			return base.ShouldDraw() && showIfHasOfferWall == Ads.CanShowOfferWall();
		}
	}
}
