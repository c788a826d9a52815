/*
 * Declares the data-free rewarded-video-successful message, with one shared static instance, and
 * an asset menu generator; RewardedVideoController pays out its pending request's reward when this
 * message arrives.
 */
using UnityEngine;
using Zaltarex.Messages;
namespace Zaltarex.Advertising
{
	[CreateAssetMenu(menuName = "Messages/Ads/Rewarded Video Successful", fileName = "RewardedVideoSuccessfulMessage")]
	public class RewardedVideoSuccessfulMessageGenerator : MessageGeneratorNoParameters<RewardedVideoSuccessfulMessage>
	{
	}

	public class RewardedVideoSuccessfulMessage
	{
		public static readonly RewardedVideoSuccessfulMessage instance = new RewardedVideoSuccessfulMessage();
	}
}
