/*
 * Asset that builds rewarded-video requests granting a fixed coin amount, with the placement
 * picked in the inspector from AdsConfig.RewardedVideoPlacement names.
 */
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Zaltarex.Advertising
{
	[CreateAssetMenu(menuName = "Messages/Ads/Coins Rewarded Video Message", fileName = "CoinsRewardedVideoMessage")]
	public class CoinsRewardedVideoMessageGenerator : RequestShowRewardedVideoForRewardMessageGenerator<RequestCoinsRewardedVideoMessage>, IRequestShowRewardedVideoForRewardMessageGenerator
	{
		[EnumBasedString(typeof(AdsConfig.RewardedVideoPlacement))]
		[SerializeField]
		private string placement;

		[SerializeField]
		private int coinAmount;

		
		/// <summary>
		/// Each call returns a new request carrying the configured amount and placement.
		/// </summary>
		public override object New()
		{
			return new RequestCoinsRewardedVideoMessage(coinAmount, placement);
		}
	}
}
