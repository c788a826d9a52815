/*
 * Draw condition that defers entirely to GameAds for the chosen banner placement, ignoring the
 * message.
 */
using Product.Advertising;
using UnityEngine;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex.Advertising.UI
{
	public class ShouldShowBanner : ShouldDrawBase
	{
		[EnumBasedString(typeof(AdsConfig.BannerPlacement))]
		[SerializeField]
		private string placement;

		public override bool ShouldDraw(object message = null)
		{
			return GameAds.Instance.ShouldShowBanner(placement);
		}
	}
}
