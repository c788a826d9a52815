/*
 * Scales a UI element by its horizontal distance from the centre, measured from its own or its
 * parent's combined anchored position. Inside the scaling distance the scale follows a cosine
 * falloff down to scaleOffZero. Optionally the element's own x is shifted by a clamped fraction of
 * that distance. Start resolves the parent and applies the first offset, and Update recomputes
 * both every frame.
 */
using System.Linq;
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
	public class MagnifyAtCenter : ZaltarexUIBehaviour
	{
		[Tooltip("The scale when the object is out of the magnifying zone")]
		public float scaleOffZero;
		[Tooltip("The squared distance in which to start magnifying the object")]
		public float sqrScalingDistance;
		[Tooltip("Offset the object in relation to its parent by this factor.\nUse value <1 to \"slow\" the magnified object at the center")]
		public float distanceOffsetFactor;
		[Tooltip("After this offset, the factor no longer applies - objects remain in fixed spacing from each other")]
		public float maxDistanceOffset;
		[Tooltip("Use this if the moving object is the parent of the parent and not the direct parent of this object")]
		public bool useParentPosition = true;
		public bool shouldOffsetByDistance = true;

		RectTransform parentTransform;

		protected void Start()
		{
			parentTransform = transform.parent.GetComponent<RectTransform>();
			if (!shouldOffsetByDistance)
			{
				return;
			}
			float anchoredPosition = GetAnchoredPosition();
			// Applying the offset once in Start places the element before its first Update.
			rectTransform.SetX(Mathf.Clamp(anchoredPosition * distanceOffsetFactor, -this.maxDistanceOffset, this.maxDistanceOffset));
		}

		public float GetAnchoredPosition()
		{
			return useParentPosition ? parentTransform.GetCombinedAnchoredPosition(1000).x : rectTransform.GetCombinedAnchoredPosition(1000).x;
		}

		protected void Update()
		{
			float anchoredPosition = GetAnchoredPosition();
			float anchoredPositionAbs = Mathf.Abs(anchoredPosition);
			float nextSize = scaleOffZero;
			if (anchoredPositionAbs < this.sqrScalingDistance)
			{
				// For example, with sqrScalingDistance 200 and scaleOffZero 0.5: distance 0 gives
				// 1, distance 100 gives (0 + 1) * 0.5 * 0.5 + 0.5 = 0.75, and 200 or more gives
				// 0.5.
				nextSize = ((Mathf.Cos((anchoredPositionAbs / this.sqrScalingDistance) * Mathf.PI) + 1f) * 0.5f * (1f - scaleOffZero)) + scaleOffZero;
			}
			rectTransform.localScale = new Vector3(nextSize, nextSize, nextSize);
			if (shouldOffsetByDistance)
			{
				// For example, position 300, factor 0.5 and maximum 100 give 150, which is clamped
				// to 100.
				rectTransform.SetX(Mathf.Clamp(anchoredPosition * this.distanceOffsetFactor, -this.maxDistanceOffset, this.maxDistanceOffset));
			}
		}
	}
}
