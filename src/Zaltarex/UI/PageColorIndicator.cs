/*
 * A page indicator that tints its Image markedColor while its anchor is current and unmarkedColor
 * otherwise. Awake sets it to unmarked.
 */
using UnityEngine;
using UnityEngine.UI;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
	[RequireComponent(typeof(Image))]
	public class PageColorIndicator : PageIndicatorBase
	{
		[SerializeField]
		private Color markedColor;
		[SerializeField]
		private Color unmarkedColor;

		private Image image;

		protected override void Awake()
		{
			base.Awake();
			image = GetComponent<Image>();
			image.color = unmarkedColor;
		}

		protected override void MarkAsCurrentAnchor()
		{
			image.color = markedColor;
		}

		protected override void UnmarkAsCurrentAnchor()
		{
			image.color = unmarkedColor;
		}
	}
}
