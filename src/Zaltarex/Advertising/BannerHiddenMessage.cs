/*
 * Declares the banner-hidden message, a data-free type with one shared static instance, and an
 * asset menu generator for it.
 */
using UnityEngine;
using Zaltarex.Messages;
namespace Zaltarex.Advertising
{
	[CreateAssetMenu(menuName = "Messages/Ads/Banner Hidden", fileName = "BannerHiddenMessage")]
	public class BannerHiddenMessageGenerator : MessageGeneratorNoParameters<BannerHiddenMessage>
	{
	}

	public class BannerHiddenMessage
	{
		public static readonly BannerHiddenMessage instance = new BannerHiddenMessage();
	}
}
