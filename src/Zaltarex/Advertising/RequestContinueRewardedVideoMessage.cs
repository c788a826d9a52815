using UnityEngine;

namespace Zaltarex.Advertising
{
	/// <summary>
	/// Asset that builds the request for the rewarded video that continues the stage; listed on
	/// RewardedVideoController and sent by the continue menu's button.
	/// </summary>
	[CreateAssetMenu(menuName = "Messages/Ads/Continue Rewarded Video Message", fileName = "ContinueRewardedVideoMessage")]
	public class ContinueRewardedVideoMessageGenerator : RequestShowRewardedVideoForRewardMessageGenerator<RequestContinueRewardedVideoMessage>
	{
		public override object New()
		{
			return RequestContinueRewardedVideoMessage.instance;
		}
	}

	public class RequestContinueRewardedVideoMessage : RequestShowRewardedVideoForRewardMessage
	{
		public static readonly RequestContinueRewardedVideoMessage instance = new RequestContinueRewardedVideoMessage();

		public RequestContinueRewardedVideoMessage() : base(AdsConfig.RewardedVideoPlacement.Continue.ToString())
		{
		}

		public override object Response { get { return ContinueRewardedVideoSuccessMessage.instance; } }
	}

	/// <summary>
	/// The continue video was watched to its end.
	/// </summary>
	public class ContinueRewardedVideoSuccessMessage
	{
		public static readonly ContinueRewardedVideoSuccessMessage instance = new ContinueRewardedVideoSuccessMessage();
	}
}
