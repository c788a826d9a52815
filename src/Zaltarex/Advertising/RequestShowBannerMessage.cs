/*
 * Builds a request to show a banner from serialized fields: the screen edge and a placement string
 * tagged against AdsConfig.BannerPlacement. Each New call returns a fresh message.
 */
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.Utils;
namespace Zaltarex.Advertising
{
	public class RequestShowBannerMessageGenerator : MessageGeneratorComponent<RequestShowBannerMessage>
	{
		[SerializeField] bool atTopOfScreen;
		[SerializeField][EnumBasedString(typeof(AdsConfig.BannerPlacement))] string placement;

		public override object New()
		{
			return new RequestShowBannerMessage(atTopOfScreen, placement);
		}
	}

	public class RequestShowBannerMessage
	{
		public bool atTopOfScreen;
		public string placement;

		public RequestShowBannerMessage(bool atTopOfScreen, string placement)
		{
			this.atTopOfScreen = atTopOfScreen;
			this.placement = placement;
		}
	}
}
