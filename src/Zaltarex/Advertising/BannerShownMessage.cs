/*
 * Defines the banner-shown message, which carries the banner's size and whether it sits at the top
 * of the screen, and an asset generator whose New builds one from its serialized fields. The
 * constructor takes the top flag first, then the size.
 */
using UnityEngine;
using Zaltarex.Messages;
namespace Zaltarex.Advertising
{
	[CreateAssetMenu(menuName = "Messages/Ads/Banner Shown", fileName = "BannerShownMessage")]
	public class BannerShownMessageGenerator : MessageGeneratorBase<BannerShownMessage>
	{
		[SerializeField] float bannerSize;
		[SerializeField] bool bannerPositionedAtTop;

		public override object New()
		{
			return new BannerShownMessage(bannerPositionedAtTop, bannerSize);
		}
	}

	public class BannerShownMessage
	{
		public BannerShownMessage(bool bannerAtTop, float bannerSize)
		{
			this.bannerSize = bannerSize;
			bannerAtTopOfScreen = bannerAtTop;
		}

		public float BannerSize { get { return bannerSize; } }
		public bool BannerAtTopOfScreen { get { return bannerAtTopOfScreen; } }

		float bannerSize;
		bool bannerAtTopOfScreen;
	}
}
