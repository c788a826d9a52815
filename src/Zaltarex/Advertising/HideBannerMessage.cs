/*
 * Declares the data-free request to hide the banner, with one shared static instance, and an asset
 * menu generator for it.
 */
using UnityEngine;
using Zaltarex.Messages;
namespace Zaltarex.Advertising
{
	[CreateAssetMenu(menuName = "Messages/Request Hide Banner", fileName = "RequestHideBannerMessage")]
	public class RequestHideBannerMessageGenerator : MessageGeneratorNoParameters<RequestHideBannerMessage>
	{
	}

	public class RequestHideBannerMessage
	{
		public static readonly RequestHideBannerMessage instance = new RequestHideBannerMessage();
	}
}
