using Zaltarex.Messages;

namespace Zaltarex.Advertising
{
	/// <summary>
	/// Marks the generators of requests for a rewarded video that pays a reward, so
	/// RewardedVideoController can list them and learn the request types it handles.
	/// </summary>
	public interface IRequestShowRewardedVideoForRewardMessageGenerator : IMessageGenerator
	{
	}
}
