/*
 * Asset variant whose requests carry no gun and an empty placement, so the success message they
 * lead to holds a null gun model.
 */
using System;
using UnityEngine;
using Product;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Zaltarex.Advertising
{
	[CreateAssetMenu(menuName = "Messages/Ads/Gun Rewarded Video Message", fileName = "GunRewardedVideoMessagePlaceholder")]
	public class GunRewardedVideoMessagePlaceholder : RequestShowRewardedVideoForRewardMessageGenerator<RequestGunRewardedVideoMessage>, IRequestShowRewardedVideoForRewardMessageGenerator
	{
		public override object New()
		{
			return new RequestGunRewardedVideoMessage(null, String.Empty);
		}
	}
}
