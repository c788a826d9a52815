/*
 * Draws when the ad layer's rewarded-video decision for the placement's enum name equals
 * drawIfShouldShow; with the default of false, it draws only when no such video should show.
 */
using Product.Advertising;
using Zaltarex.Advertising;
using Zaltarex.UI;
using UnityEngine;

namespace Product.UI
{
    public class DrawIfShouldShowRV : ShouldDrawBase
    {
        [SerializeField]
        private AdsConfig.RewardedVideoPlacement placement;
        [SerializeField]
        private bool drawIfShouldShow = false;

        public override bool ShouldDraw(object message = null)
        {
            bool shouldShowRV = GameAds.Instance.ShouldShowRewardedVideo(placement.ToString());
            return drawIfShouldShow == shouldShowRV;
        }
    }
}
