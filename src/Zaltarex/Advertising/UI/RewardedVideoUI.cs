/*
 * Drawn only when rewarded-video availability for its placement equals showIfHasRewardedVideo.
 */
using Product.Advertising;
using UnityEngine;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex.Advertising.UI
{
	/// <summary>
	/// Is drawn only if a rewarded video is available.
	/// </summary>
	public class RewardedVideoUI : DrawableBase
	{
		[SerializeField]
		[EnumBasedString(typeof(AdsConfig.RewardedVideoPlacement))]
		private string placement;
		[SerializeField]
		private bool showIfHasRewardedVideo = true;

		protected void OnDestroy() {
			// Removes the subscription so the event keeps no handler of a destroyed object.
			Ads.OnRewardedVideoAvailabilityChangedEvent -= CheckShouldDrawAgain;
		}

		public override bool ShouldDraw() {
			if (!base.ShouldDraw()) {
				// Base fail
				return false;
			}
			
			bool hasRV = Ads.CanShowRewardedVideo(placement);
			// Removing before adding keeps at most one subscription; while no video is available
			// it listens for changes to recheck, and stops once one is.
			Ads.OnRewardedVideoAvailabilityChangedEvent -= CheckShouldDrawAgain;
			if (!hasRV) {
				Ads.OnRewardedVideoAvailabilityChangedEvent += CheckShouldDrawAgain;
			}
			return showIfHasRewardedVideo == hasRV;
		}
	}
}
