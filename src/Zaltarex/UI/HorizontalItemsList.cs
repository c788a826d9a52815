/*
 * A horizontal ScrollableItemsList that applies each scroll position as the x of its own
 * RectTransform.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
	public class HorizontalItemsList : ScrollableItemsList
	{
		protected override void SetPosition(float scrollPosition)
		{
			rectTransform.SetX(scrollPosition);
		}
	}
}
