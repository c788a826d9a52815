/*
 * Declares the data-free rewarded-video-failed message, with one shared static instance, and an
 * asset menu generator; RewardedVideoController clears its pending request on this message.
 */
using UnityEngine;
using Zaltarex.Messages;
namespace Zaltarex.Advertising
{
	[CreateAssetMenu(menuName = "Messages/Ads/Rewarded Video Failed", fileName = "RewardedVideoFailedMessage")]
	public class RewardedVideoFailedMessageGenerator : MessageGeneratorNoParameters<RewardedVideoFailedMessage>
	{
	}

	public class RewardedVideoFailedMessage
	{
		public static readonly RewardedVideoFailedMessage instance = new RewardedVideoFailedMessage();
	}
}
