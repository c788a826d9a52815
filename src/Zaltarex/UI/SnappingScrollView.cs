/*
 * Snaps a scrollable content RectTransform along one axis to named ScrollViewAnchor children,
 * animating each move over scrollDuration. ScrollToAnchor and Draw open a time window and record a
 * start position. Update then resolves the target through FindAnchor and interpolates the content
 * position until the window ends. Drag callbacks record a per-frame speed that Update smooths into
 * left and right gesture speeds. OnEndDrag uses those speeds to pick the nearest anchor or, on a
 * fast flick, its neighbour.
 */
using Zaltarex.Messages;
using Zaltarex.Utils;

using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zaltarex.UI
{
	public class SnappingScrollView : UIView, IUIScript, UnityEngine.EventSystems.IEndDragHandler, UnityEngine.EventSystems.IDragHandler
	{
		/// <summary>
		/// Key read from Init's parameters to choose the anchor to scroll to.
		/// </summary>
		public const string ANCHOR_PARAMETER = "anchor";
		
		[SerializeField]
		private RectTransform content;
		[SerializeField]
		private bool isHorizontal;
		[SerializeField]
		private bool scrollToCenterOfCanvas;
		[SerializeField]
		[ConditionalHide("scrollToCenterOfCanvas", true, true)]
		private float scrollOffset;
		[SerializeField]
		private bool scrollToFirstAnchor;
		[SerializeField]
		private MathsUtils.FloatRange scrollRange;
		[SerializeField]
		private RectTransform center;
		[SerializeField]
		private float scrollDuration = 0.5f;
		[SerializeField]
		private float scrollSpeedThreshold = 200f;
		[SerializeField]
		private float smoothTime = 0.1f;

		[ReadOnly]
		[SerializeField]
		private string scrollToName;
		[ReadOnly]
		[SerializeField]
		private float scrollTo;
		
		/// <summary>
		/// A scrollingEndTime of zero or below means no animation is running; it starts at 0, so
		/// nothing moves until Draw or ScrollToAnchor opens a window.
		/// </summary>
		private float scrollingStartTime;
		private float scrollingEndTime;
		private float scrollFrom;

		/// <summary>
		/// Drag speed in units per second along the scroll axis, written by the drag handlers and
		/// reset to zero by the next Update after use.
		/// </summary>
		private float scrollSpeed;

		private float gestureRightSpeed;
		private float gestureLeftSpeed;

		public string CurrentAnchor { get { return scrollToName; } }

		protected override void Awake()
		{
			base.Awake();
			
			// Padding both ends by half the canvas lets the first and last children reach the
			// canvas centre once scrollOffset is applied.
			if (scrollToCenterOfCanvas)
			{
				if (isHorizontal)
				{
					scrollOffset = UIManager.canvasWidth / 2f;
					var group = GetComponentInChildren<HorizontalLayoutGroup>();
					if (group != null)
					{
						group.padding.left = Mathf.RoundToInt(scrollOffset);
						group.padding.right = Mathf.RoundToInt(scrollOffset);
					}
				}
				else
				{
					scrollOffset = UIManager.canvasHeight / 2f;
					var group = GetComponentInChildren<VerticalLayoutGroup>();
					if (group != null)
					{
						group.padding.top= Mathf.RoundToInt(scrollOffset);
						group.padding.bottom= Mathf.RoundToInt(scrollOffset);
					}
				}
			}
			if (scrollToFirstAnchor)
			{
				// Only the name is stored; scrollTo stays 0 so Update resolves the position later
				// through FindAnchor.
				scrollToName = GetComponentInChildren<ScrollViewAnchor>().anchor;
				scrollTo = 0f;
			}
		}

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

			scrollTo = 0f;
			scrollFrom = 0f;
		}

		/// <summary>
		/// Resets content to 0 and opens a window with scrollFrom and scrollTo both 0, so the first
		/// Update finds them equal, calls FindAnchor and animates from 0 to the named anchor, if
		/// any.
		/// </summary>
		public override void Draw(object message)
		{
			if (isHorizontal)
			{
				MathsUtils.SetAnchoredX(content, 0f);
			}
			else
			{
				MathsUtils.SetAnchoredY(content, 0f);
			}
			scrollFrom = 0f;
			scrollingStartTime = Time.time;
			scrollingEndTime = scrollingStartTime + scrollDuration;
		}

		public void ScrollToAnchor(string anchor)
		{
			scrollToName = anchor;
			
			scrollingStartTime = Time.time;
			scrollingEndTime = scrollingStartTime + scrollDuration;

			if (isHorizontal)
			{
				scrollFrom = content.anchoredPosition.x;
			}
			else
			{
				scrollFrom = content.anchoredPosition.y;
			}

			FindAnchor();

			GlobalMessagesHub.Instance.Dispatch(AnchorChangedMessage.instance);
		}

		/// <summary>
		/// Places content at the anchor at once, without animation; scrollToName and any running
		/// window are left unchanged.
		/// </summary>
		public void SetAnchor(ScrollViewAnchor anchor)
		{
			var anchorPos = anchor.rectTransform.anchoredPosition;
			// Example: scrollOffset 540 and an anchor at x 1300 give 540 - 1300 = -760, which is
			// then clamped to scrollRange.
			var scrollValue = scrollOffset -  (isHorizontal ? anchorPos.x : anchorPos.y);

			scrollValue = scrollRange.Clamp(scrollValue);

			if (isHorizontal)
			{
				MathsUtils.SetAnchoredX(content, scrollValue);
			}
			else
			{
				MathsUtils.SetAnchoredY(content, scrollValue);
			}
		}

		protected void Update()
		{
			float velocity = 0;
			// Negative speed feeds gestureRightSpeed, anything else gestureLeftSpeed; each takes
			// the larger magnitude of the current speed and a SmoothDamp step from its old value,
			// so it rises at once and eases down.
			if (scrollSpeed < 0)
			{
				gestureRightSpeed = Mathf.Abs(Mathf.Min(scrollSpeed, Mathf.SmoothDamp(-gestureRightSpeed, scrollSpeed, ref velocity, smoothTime)));
			}
			else
			{
				gestureLeftSpeed = Mathf.Abs(Mathf.Max(scrollSpeed, Mathf.SmoothDamp(gestureLeftSpeed, scrollSpeed, ref velocity, smoothTime)));
			}
			
			scrollSpeed = 0;

			if (scrollingEndTime <= 0f)
			{
				return;
			}

			// A target equal to the start means it is not resolved yet; if FindAnchor leaves it
			// unchanged, the window is closed.
			if (MathsUtils.Approximately(scrollTo, scrollFrom, 4f))
			{
				FindAnchor();

				if (MathsUtils.Approximately(scrollTo, scrollFrom, 4f))
				{
					scrollingEndTime = -1f;
					return;
				}
			}

			// InverseLerp clamps to 0..1, so the position stops at scrollTo once the duration has
			// passed.
			var value = Mathf.InverseLerp(scrollingStartTime, scrollingEndTime, Time.time);
			var newValue = Mathf.LerpUnclamped(scrollFrom, scrollTo, value);
			
			if (isHorizontal)
			{
				MathsUtils.SetAnchoredX(content, newValue);
			}
			else
			{
				MathsUtils.SetAnchoredY(content, newValue);
			}

			if (Mathf.Approximately(value, 1f))
			{
				scrollingEndTime = -1f;
			}
		}

		private void FindAnchor()
		{
			if (!string.IsNullOrEmpty(scrollToName))
			{
				// The first anchor with a matching name wins; with no match, scrollTo keeps its
				// earlier value.
				var anchors = GetComponentsInChildren<ScrollViewAnchor>();
				foreach (var anchor in anchors)
				{
					if (anchor.anchor == scrollToName)
					{
						var anchorPos = anchor.rectTransform.anchoredPosition;
						scrollTo = scrollOffset - (isHorizontal ? anchorPos.x : anchorPos.y);

						scrollTo = scrollRange.Clamp(scrollTo);
						break;
					}
				}
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			var anchors = GetComponentsInChildren<ScrollViewAnchor>();

			float minDist = float.MaxValue;
			ScrollViewAnchor closestAnchor = null;
			foreach (var anchor in anchors)
			{
				// Distance is measured from the centre marker shifted by scrollOffset along the
				// scroll axis.
				var pos = anchor.rectTransform.GetCombinedAnchoredPosition(1);
				
				float distance;
				if (isHorizontal)
				{
					distance = Math.Abs(pos.x - center.anchoredPosition.x - scrollOffset);
				}
				else
				{
					distance = Math.Abs(pos.y - center.anchoredPosition.y - scrollOffset);
				}

				if (distance < minDist)
				{
					minDist = distance;
					closestAnchor = anchor;
				}
			}

			// Example: a frame moving -10 units in 0.02 s gives speed -500, above the default
			// threshold of 200. If the release lands on the current target, this steps to the next
			// anchor by ascending position, or keeps the last one.
			if (scrollToName == closestAnchor.anchor)
			{
				if (gestureRightSpeed > scrollSpeedThreshold || gestureLeftSpeed > scrollSpeedThreshold)
				{
					bool right = gestureRightSpeed > gestureLeftSpeed;
					List<ScrollViewAnchor> sortedAnchors = isHorizontal ? anchors.OrderBy(anchor => anchor.rectTransform.GetCombinedAnchoredPosition(1).x).ToList() : anchors.OrderBy(anchor => anchor.rectTransform.GetCombinedAnchoredPosition(1).y).ToList();
					int closestIndex = sortedAnchors.IndexOf(closestAnchor);
					int newIndex = closestIndex;
					if (right)
					{
						newIndex = closestIndex + 1 < sortedAnchors.Count ? closestIndex + 1 : closestIndex;
					}
					else
					{
						newIndex = closestIndex - 1 >= 0 ? closestIndex - 1 : closestIndex;
					}
					closestAnchor = sortedAnchors[newIndex];
				}
			}

			ScrollToAnchor(closestAnchor.anchor);

			// This speed is kept for the next Update, after the gesture speeds are cleared below.
			UpdateScrollSpeed(eventData);
			
			gestureLeftSpeed = 0;
			gestureRightSpeed = 0;
		}

		public void OnDrag(PointerEventData eventData)
		{
			UpdateScrollSpeed(eventData);
		}

		private void UpdateScrollSpeed(PointerEventData eventData)
		{
			if (isHorizontal)
			{
				// Dividing by the frame time turns a per-frame pointer delta into a per-second
				// speed.
				scrollSpeed = eventData.delta.x / Time.deltaTime;
			}
			else
			{
				scrollSpeed = eventData.delta.y / Time.deltaTime;
			}
		}
	}
}
