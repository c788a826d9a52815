/*
 * Defines the static ad request, which carries only a placement string tagged against
 * AdsConfig.Placement. Two generators share the same New logic: an asset made from the Unity asset
 * menu and a component-based generator. Each New call returns a fresh message built from the
 * serialized placement.
 */
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Zaltarex.Advertising
{
	[CreateAssetMenu(menuName = "Messages/Request Show Static Ad", fileName = "RequestShowStaticAdMessage")]
	public class RequestShowStaticAdMessageGenerator : MessageGeneratorBase<RequestShowStaticAdMessage>
	{
		[EnumBasedString(typeof(AdsConfig.Placement))]
		[SerializeField] string placement;

		public override object New()
		{
			return new RequestShowStaticAdMessage(placement);
		}
	}

	public class RequestShowStaticAdMessage
	{
		public RequestShowStaticAdMessage(string placement)
		{
			this.placement = placement;
		}

		public string Placement { get { return placement; } }

		string placement;
	}

	public class RequestShowStaticAdMessageGeneratorComponent : MessageGeneratorComponent<RequestShowStaticAdMessage>
	{
		[EnumBasedString(typeof(AdsConfig.Placement))]
		[SerializeField] string placement;

		public override object New()
		{
			return new RequestShowStaticAdMessage(placement);
		}
	}
}
