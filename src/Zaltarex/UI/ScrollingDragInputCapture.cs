/*
 * Turns pointer drags into a velocity-driven scroll of scrollingPoint along the axis that the
 * subclass chooses. Drag callbacks record the latest pointer position, scaled to canvas units,
 * together with its fixed time. FixedUpdate either derives a velocity from the last two samples
 * with damping, or springs toward snapTo when that is set. It then pushes the point back inside
 * minRange..maxRange and moves it. Every drag event clears snapTo. ScrollableItemsList reads
 * lastInteractionTime to decide when to auto-select.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class ScrollingDragInputCapture : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Tooltip("Attach objects to this transform or set them to follow it to have them scroll")]
		public RectTransform scrollingPoint;
		public float dragSpeedFactor = 1;
		public float damping = 0.5f;
		public float edgeBumpDamping = 0.5f;
		public float edgeFixVelocityFactor = 0.2f;
		/// <summary>
		/// Negative infinity means no snap target, which is what isSnapped tests.
		/// </summary>
		public float snapTo = float.NegativeInfinity;
		public float snapForce = 0.1f;
		[Tooltip("The max sqr distance between press and release for a touch to be considered a click")]
		public float clickDeltaSqr = 4f;
		public float minRange;
		public float maxRange;
		/// <summary>
		/// The fixed time of the last drag event, enable or disable.
		/// </summary>
		public float lastInteractionTime;

		public bool isSnapped
        {
			get
            {
				return !float.IsNegativeInfinity(this.snapTo);
            }
        }

		public bool isDragging;
        private int touchId;
		private float velocity;
		private float currentPosition;
		private float lastPosition;
		private float currentPositionTime;
		private float lastPositionTime;
		public float positionScalingFactor = 1;

		protected void Awake()
		{
			// Converts screen pixels to canvas units. For example, a canvas 1080 wide on a
			// 2160-pixel screen gives 0.5.
			positionScalingFactor = UIManager.canvasWidth / UIUtils.ScreenResolution.width;
		}

		protected void OnEnable()
		{
			lastInteractionTime = Time.fixedTime;
			SetScrollingPoint(0);
		}

		protected void OnDisable()
		{
			lastInteractionTime = Time.fixedTime;
			this.snapTo = float.NegativeInfinity;
		}

		public abstract void SetScrollingPoint(float scrollValue);
		
		protected abstract float GetPosition(Vector2 position);
        
		protected abstract Vector2 SetPosition(Vector2 position, float value);

		public void OnBeginDrag(PointerEventData e)
        {
			if (UIManager.instance.InputDisabled)
            {
				return;
            }
			touchId = e.pointerId;
			// The first sample comes from the press position, so movement made before the drag
			// threshold was crossed still counts.
			lastPosition = GetPosition(e.pressPosition) * positionScalingFactor;
			lastPositionTime = Time.fixedTime;
			lastInteractionTime = Time.fixedTime;
			this.snapTo = float.NegativeInfinity;
			this.isDragging = true;
		}

        public void OnDrag(PointerEventData e)
        {
			if (UIManager.instance.InputDisabled)
			{
				return;
			}
			// Only the pointer that began the drag moves the list.
			if (touchId != e.pointerId)
            {
				return;
            }
			currentPosition = GetPosition(e.position) * positionScalingFactor;
			currentPositionTime = Time.fixedTime;
			lastInteractionTime = Time.fixedTime;
			this.snapTo = float.NegativeInfinity;
		}

        public void OnEndDrag(PointerEventData e)
        {
			if (UIManager.instance.InputDisabled)
			{
				return;
			}
			lastInteractionTime = Time.fixedTime;
			this.isDragging = false;
        }

		protected void FixedUpdate()
		{
			Vector2 position = scrollingPoint.anchoredPosition;
			float pos = GetPosition(position);
			if (isSnapped)
            {
				// Each step covers snapForce of the remaining gap. A gap of 100 with force 0.1
				// moves 10, then 9, and so on.
				velocity = (snapTo - pos) * snapForce;
			}
			else
			{
				float nextSpeed = 0;
				// Equal timestamps mean no new drag sample since the last step, so no drive is
				// added and no division by zero occurs.
				if (!Mathf.Approximately(currentPositionTime, lastPositionTime))
				{
					// For example, 30 units over 0.1 s is 300 per second. With fixedDeltaTime 0.02
					// and factor 1, that is 6 per step.
					nextSpeed = ((currentPosition - lastPosition) / (currentPositionTime - lastPositionTime)) * Time.fixedDeltaTime * dragSpeedFactor;
				}
				this.velocity *= 1 - damping;
				// Drag speed replaces the damped velocity only when it pushes further in its own
				// direction. With nextSpeed 6, a velocity of 2 becomes 6 but 8 is kept. With
				// nextSpeed -6, a velocity of -2 becomes -6 but -8 is kept.
				if (!Mathf.Approximately(nextSpeed, 0) && (velocity < nextSpeed) == (0 < nextSpeed))
				{
					velocity = nextSpeed;
				}
			}
			if (pos < minRange)
            {
				// The result is the larger of a pull-back proportional to the overshoot and the
				// bounced, damped speed. With minRange -800, pos -850 and factor 0.2 the pull is
				// 10. A velocity of -20 with bump damping 0.5 bounces to 10, so the velocity
				// becomes 10.
				velocity = Mathf.Max(edgeFixVelocityFactor * (minRange - pos), Mathf.Abs(velocity) * (1 - edgeBumpDamping));
			}
			else if (pos > maxRange)
            {
				velocity = Mathf.Min(edgeFixVelocityFactor * (maxRange - pos), -Mathf.Abs(velocity) * (1 - edgeBumpDamping));
            }
			scrollingPoint.anchoredPosition = SetPosition(position, pos + velocity);
			// The newest sample becomes the previous one. Without further drag events the two
			// times match and the drive stops.
			lastPosition = currentPosition;
			lastPositionTime = currentPositionTime;
		}
	}
}
