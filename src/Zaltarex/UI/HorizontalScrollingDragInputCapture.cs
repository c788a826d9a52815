/*
 * Binds the drag-driven scroller to the horizontal axis: drag positions are read from x, and the
 * scrolling point is moved along x.
 */
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
	public class HorizontalScrollingDragInputCapture : ScrollingDragInputCapture
	{
		public override void SetScrollingPoint(float scrollValue)
		{
			scrollingPoint.SetX(scrollValue);
		}

		protected override float GetPosition(Vector2 position)
		{
			return position.x;
		}

		protected override Vector2 SetPosition(Vector2 position, float value)
		{
			// Vector2 is a struct, so the changed copy must be returned to take effect.
			position.x = value;
			return position;
		}
	}
}
