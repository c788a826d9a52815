/*
 * Checks UIMovable on one RectTransform. MoveIn snaps the panel to its entry edge, then animates
 * it back to its placed position. MoveOut slides it toward the exit edge, deactivates it when done
 * and restores the placed position.
 */
using UnityEngine;
using Xunit;
using Zaltarex.UI;

namespace Game.Tests
{
	public class SlidingPanelTests
	{
		[Fact]
		public void A_panel_slides_in_from_its_edge_to_its_place_and_hides_after_sliding_out()
		{
			World.Fresh();
			var panel = new GameObject("Panel", typeof(RectTransform));
			var rect = (RectTransform)panel.transform;
			// (40, 300) is the resting place that both moves return to.
			rect.anchoredPosition = new Vector2(40, 300);
			var movable = panel.AddComponent<UIMovable>();
			movable.moveInFromEdge = UIMovable.ScreenEdge.Left;
			movable.moveOutToEdge = UIMovable.ScreenEdge.Bottom;

			Assert.True(movable.MoveIn());
			// Entering from the left sets x to 0 and the pivot to (1, 0.5). With the pivot's x at
			// 1, the rect extends leftward from that point.
			Assert.Equal(new Vector2(0, 300), rect.anchoredPosition);
			Assert.Equal(new Vector2(1, 0.5f), rect.pivot);
			World.RunUntil(() => !movable.IsMoving(), 1f);
			Assert.Equal(new Vector2(40, 300), rect.anchoredPosition);
			Assert.True(panel.activeSelf);

			Assert.True(movable.MoveOut());
			PlayerLoop.Step();
			// After one frame the panel has started moving toward the bottom edge.
			Assert.True(rect.anchoredPosition.y < 300);
			World.RunUntil(() => !movable.IsMoving(), 1f);
			Assert.False(panel.activeSelf);
			Assert.Equal(new Vector2(40, 300), rect.anchoredPosition);
		}
	}
}
