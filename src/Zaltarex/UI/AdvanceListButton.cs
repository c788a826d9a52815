/*
 * A button that moves a ScrollableItemsList one item left or right on click, and hides itself when
 * the list's UIScroller already sits at the end it points to. Awake must run before ShouldDraw,
 * because it fetches the scroller from itemsList.
 */
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;

namespace Zaltarex.UI
{
	[RequireComponent(typeof(Button))]
	public class AdvanceListButton : DrawableBase
	{
		public enum Direction { Left, Right };
		public ScrollableItemsList itemsList;
		public Direction direction;

		private UIScroller scroller;

		protected override void Awake()
		{
			base.Awake();
			Button button = GetComponent<Button>();
			button.onClick.AddListener(OnClick);
			scroller = itemsList.GetComponent<UIScroller>();
		}

		protected void OnDestroy()
		{
			if (scroller)
			{
				scroller.OnIndexChanged -= CheckShouldDrawAgain;
			}
		}

		public override bool ShouldDraw()
		{
			// Removing before adding leaves exactly one CheckShouldDrawAgain subscription, however
			// often ShouldDraw runs.
			scroller.OnIndexChanged -= CheckShouldDrawAgain;
			scroller.OnIndexChanged += CheckShouldDrawAgain;
			// With 5 items, a Right button hides at item index 4 and a Left button hides at index
			// 0.
			int limitIndex = direction == Direction.Right ? scroller.itemsCount - 1 : 0;
			return base.ShouldDraw() && scroller.itemIndex != limitIndex;
		}

		private void OnClick()
		{
			itemsList.MoveList(direction == Direction.Right);
		}
	}
}
