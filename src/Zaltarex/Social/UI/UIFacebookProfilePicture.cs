/*
 * Shows a Facebook profile picture on a RawImage, taking the image's starting texture as the
 * placeholder and sizing the rect as a square of desiredSize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.Social.UI
{
	[RequireComponent(typeof(RawImage))]
	public class UIFacebookProfilePicture : FacebookProfilePictureBase
	{
		private RawImage imageComponent;

		protected override void Awake()
		{
			base.Awake();

			imageComponent = GetComponent<RawImage>();
			imagePlacholder = imageComponent.texture;
		}

		protected override void SetTexture(Texture textureToSet)
		{
			imageComponent.texture = textureToSet;

			// set size
			RectTransform rect = GetComponent<RectTransform>();
			// Both sides take desiredSize, so a desiredSize of 64 gives a 64 by 64 rect.
			rect.sizeDelta = new Vector2(desiredSize, desiredSize);
		}
	}
}
