/*
 * Defines the rewarded video request, which carries only a placement string tagged against
 * AdsConfig.RewardedVideoPlacement. Two generators build it with the same New logic: an asset made
 * from the Unity asset menu and a component-based generator. Each call returns a fresh message
 * built from the serialized placement.
 */
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Zaltarex.Advertising
{
	[CreateAssetMenu(menuName = "Messages/Request Rewarded Video Ad", fileName = "RequestShowRewardedVideoAdMessage")]
	public class RequestShowRVMessageGenerator : MessageGeneratorBase<RequestShowRVMessage>
	{
		[EnumBasedString(typeof(AdsConfig.RewardedVideoPlacement))]
		[SerializeField] string placement;

		public override object New()
		{
			return new RequestShowRVMessage(placement);
		}
	}

	public class RequestShowRVMessage
	{
		public RequestShowRVMessage(string placement)
		{
			this.placement = placement;
		}

		public string Placement { get { return placement; } }

		string placement;
	}

	public class RequestShowRVMessageGeneratorComponent : MessageGeneratorComponent<RequestShowRVMessage>
	{
		[EnumBasedString(typeof(AdsConfig.RewardedVideoPlacement))]
		[SerializeField] string placement;

		public override object New()
		{
			return new RequestShowRVMessage(placement);
		}
	}
}
