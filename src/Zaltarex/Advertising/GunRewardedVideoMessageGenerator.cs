/*
 * Component that builds a RequestGunRewardedVideoMessage from the configured gun object and
 * placement; the same gun object is later carried back in the success message.
 */
using UnityEngine;
using Product;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Zaltarex.Advertising
{
	public class GunRewardedVideoMessageGenerator : RequestShowRewardedVideoForRewardMessageComponent<RequestGunRewardedVideoMessage>, IRequestShowRewardedVideoForRewardMessageGenerator
	{
		[EnumBasedString(typeof(AdsConfig.RewardedVideoPlacement))]
		[SerializeField]
		private string placement;
		
		[ImplementsInterface(typeof(IItemModel))]
		[SerializeField]
		private UnityEngine.Object gunModel;

		public override object New()
		{
			return new RequestGunRewardedVideoMessage(gunModel, placement);
		}
	}
}
