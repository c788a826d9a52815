/*
 * Animates a content RectTransform along x or y so that a named ScrollViewAnchor child ends at
 * scrollOffset, with the target clamped to scrollRange. Init takes the anchor name from the
 * "anchor" parameter. OnDraw resets the content to 0 and starts a timed scroll, and ScrollToAnchor
 * starts one from the current position. Update then interpolates from scrollFrom to scrollTo over
 * scrollDuration. When the start and target are already close, FindAnchor looks the target up
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
	public class ExtendedScrollView : DrawableBase, IUIScript
	{
		public const string ANCHOR_PARAMETER = "anchor";

		[SerializeField]
		private RectTransform content;
		[SerializeField]
		private float scrollDuration = 0.5f;
		[SerializeField]
		bool anchorsSetXPosition = false;
		[SerializeField]
		private float scrollOffset;
		[SerializeField]
		private MathsUtils.FloatRange scrollRange;
		[ReadOnly]
		[SerializeField]
		private string scrollToName;
		[ReadOnly]
		[SerializeField]
		private float scrollTo;
		/// <summary>
		/// Update treats any scrollingEndTime of 0 or less as idle. Finishing a scroll sets it to
		/// -1, and before any draw it is 0.
		/// </summary>
		private float scrollingStartTime;
		private float scrollingEndTime;
		private float scrollFrom;

		public void Init(Dictionary<string, string> parameters)
		{
			if (parameters != null && parameters.ContainsKey(ANCHOR_PARAMETER))
			{
				scrollToName = parameters[ANCHOR_PARAMETER];
			}
			else
			{
				scrollToName = null;
			}
			// Both ends start at 0, so Update's first closeness check sends it to FindAnchor to
			// compute the real target.
			scrollTo = 0;
			scrollFrom = 0;
		}

		public override bool OnDraw()
		{
			if (!base.OnDraw())
			{
				return false;
			}
			if (anchorsSetXPosition)
			{
				content.SetAnchoredX(0);
			}
			else
			{
				content.SetAnchoredY(0);
			}
			// scrollFrom matches the content that was just reset to 0, so the animation starts
			// from the top or left edge.
			scrollFrom = 0;
			scrollingStartTime = Time.time;
			scrollingEndTime = scrollingStartTime + scrollDuration;
			return true;
		}

		/// <summary>
		/// Sets the value the the scroll view should scroll to to make the anchor with the given name reach the center given the scroll offset.
		/// </summary>
		/// <param name="anchor">Anchorname.</param>
		public void ScrollToAnchor(string anchor)
		{
			scrollToName = anchor;
			scrollingStartTime = Time.time;
			scrollingEndTime = scrollingStartTime + scrollDuration;
			if (anchorsSetXPosition)
			{
				scrollFrom = content.anchoredPosition.x;
			}
			else
			{
				scrollFrom = content.anchoredPosition.y;
			}
			FindAnchor();
		}

		protected void Update()
		{
			if (scrollingEndTime <= 0)
			{
				return;
			}
			// Within 4 units (for example both still 0 after Init), the anchor is looked up again.
			// If the target is still that close, or no anchor matched, scrolling ends without
			// moving.
			if (MathsUtils.Approximately(scrollTo, scrollFrom, 4f))
			{
				FindAnchor();
				if (MathsUtils.Approximately(scrollTo, scrollFrom, 4f))
				{
					this.scrollingEndTime = -1;
					return;
				}
			}

			// InverseLerp clamps to 0..1, so the unclamped lerp stays between the ends. With a 0.5
			// s duration, 0.25 s in gives the halfway point.
			float normalizedTime = Mathf.InverseLerp(scrollingStartTime, scrollingEndTime, Time.time);
			float scrollValue = Mathf.LerpUnclamped(scrollFrom, scrollTo, normalizedTime);
			if (anchorsSetXPosition)
			{
				content.SetAnchoredX(scrollValue);
			}
			else
			{
				content.SetAnchoredY(scrollValue);
			}
			// The scroll ends on the first frame at or past scrollingEndTime, where normalizedTime
			// clamps to 1.
			if (Mathf.Approximately(normalizedTime, 1))
			{
				this.scrollingEndTime = -1;
			}
		}

		private void FindAnchor()
		{
			// A null or empty name, or a name no child matches, leaves scrollTo unchanged. The
			// first matching anchor wins.
			if (!string.IsNullOrEmpty(scrollToName))
			{
				ScrollViewAnchor[] anchors = GetComponentsInChildren<ScrollViewAnchor>();
				foreach (ScrollViewAnchor anchor in anchors)
				{
					if (anchor.anchor == scrollToName)
					{
						Vector2 anchorPosition = anchor.rectTransform.anchoredPosition;
						// For example, an offset of 100 and an anchor at y = -400 give 100 -
						// (-400) = 500 before clamping.
						scrollTo = this.scrollOffset - (anchorsSetXPosition ? anchorPosition.x : anchorPosition.y);
						scrollTo = scrollRange.Clamp(scrollTo);
						break;
					}
				}
			}
		}
	}
}
