/*
 * Extension setters that change one part of a RectTransform's anchored position, Z rotation,
 * offsets or size and keep the rest, plus a sum of anchored positions up the parents and a shrink
 * to an aspect ratio. Each setter writes back a whole new vector, as these properties hand back
 * copies.
 */
using UnityEngine;

namespace Zaltarex.Utils {

	public static class RectTransformExtensions {

		public static void SetX (this RectTransform rectTransform, float x) {
			rectTransform.anchoredPosition = new Vector2(x, rectTransform.anchoredPosition.y);
		}

		public static void SetY (this RectTransform rectTransform, float y) {
			rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, y);
		}

		public static void Set (this RectTransform rectTransform, Vector2 anchoredPosition) {
			rectTransform.anchoredPosition = anchoredPosition;
		}

		public static void SetZRotation (this RectTransform rectTransform, float degrees) {
			var angles = rectTransform.localEulerAngles;
			rectTransform.localEulerAngles = new Vector3(angles.x, angles.y, degrees);
		}

		public static void SetLeft (this RectTransform rectTransform, float left) {
			rectTransform.offsetMin = new Vector2(left, rectTransform.offsetMin.y);
		}

		/// <summary>
		/// offsetMax is the upper-right corner's offset from its anchor, positive up and right, so
		/// an inset of 10 from the right is stored as -10; SetTop negates for the same reason.
		/// </summary>
		public static void SetRight (this RectTransform rectTransform, float right) {
			rectTransform.offsetMax = new Vector2(-right, rectTransform.offsetMax.y);
		}

		public static void SetTop (this RectTransform rectTransform, float top) {
			rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, -top);
		}

		public static void SetBottom (this RectTransform rectTransform, float bottom) {
			rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, bottom);
		}

		public static void SetWidth (this RectTransform rectTransform, float width) {
			rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
		}

		public static void SetHeight (this RectTransform rectTransform, float height) {
			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
		}

		/// <summary>The anchored position of the transform plus those of its parents, up to the given number of levels.</summary>
		public static Vector2 GetCombinedAnchoredPosition (this RectTransform rectTransform, int parentLevels = 1) {
			var position = rectTransform.anchoredPosition;
			var parent = rectTransform.parent as RectTransform;
			// Stops after parentLevels parents or at the first parent that is not a RectTransform:
			// own (10, 0) plus a parent at (5, 5) gives (15, 5) for one level.
			for (int i = 0; i < parentLevels && parent != null; i++) {
				position += parent.anchoredPosition;
				parent = parent.parent as RectTransform;
			}
			return position;
		}

		/// <summary>Shrinks one side so width / height matches the aspect.</summary>
		public static void DecreaseSizeToFitAspect (this RectTransform rectTransform, float aspect) {
			var size = rectTransform.sizeDelta;
			// 200 x 100 at aspect 1 has ratio 2 > 1, so width becomes 100; 100 x 200 has 0.5, so
			// height becomes 100; an equal ratio takes the height branch and keeps the height
			// about as it was.
			if (size.x / size.y > aspect) {
				rectTransform.SetWidth(size.y * aspect);
			} else {
				rectTransform.SetHeight(size.x / aspect);
			}
		}
	}
}
