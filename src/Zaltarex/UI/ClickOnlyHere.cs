/*
 * Tutorial-style overlay that leaves one rectangle clickable. Four blocking Buttons surround the
 * focus rect, and a click on any of them raises OnClickedOutside. FocusOn activates the overlay,
 * picks the pointer sprite, lays out pointer, spotlight and blocks through Reposition, then
 * enables the component. Update then runs once to show and reparent the extra object and fire the
 * spotlight fade trigger, and disables itself. Hide deactivates everything again.
 */
namespace Zaltarex.UI
{
    using System;
    using Zaltarex.Utils;
    using UnityEngine;
    using UnityEngine.UI;

    public class ClickOnlyHere : SortableUIElement
    {
        public RectTransform spotlight;

        public RectTransform upperBlock;
        public RectTransform lowerBlock;
        public RectTransform leftBlock;
        public RectTransform rightBlock;

        public RectTransform pointer;
        public Image pointerImageView;
        public Sprite defaultPointer;

        GameObject additionalObject;

        private Animator spotlightAnimator;

        /// <summary>
        /// Anchors each block once to its edge of the overlay, so Reposition only has to set sizes
        /// and offsets. Every block needs a Button component, since GetComponent is used without a
        /// null check.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // cache private stuff so we don't waste time later.
            upperBlock.anchorMin = Vector2.zero;
            upperBlock.anchorMax = Vector2.one;
            upperBlock.SetTop(0f);
            upperBlock.SetLeft(0f);
            upperBlock.SetRight(0f);
            Button btn = upperBlock.GetComponent<Button>();
            btn.onClick.AddListener(OnClickedBlock);

            lowerBlock.anchorMin = Vector2.zero;
            lowerBlock.anchorMax = new Vector2(1, 0);
            lowerBlock.SetY(0f);
            lowerBlock.SetLeft(0f);
            lowerBlock.SetRight(0f);
            btn = lowerBlock.GetComponent<Button>();
            btn.onClick.AddListener(OnClickedBlock);

            leftBlock.anchorMin = Vector2.zero;
            leftBlock.anchorMax = Vector2.zero;
            leftBlock.SetX(0f);
            btn = leftBlock.GetComponent<Button>();
            btn.onClick.AddListener(OnClickedBlock);

            rightBlock.anchorMin = Vector2.zero;
            rightBlock.anchorMax = new Vector2(1, 0);
            rightBlock.SetRight(0f);
            btn = rightBlock.GetComponent<Button>();
            btn.onClick.AddListener(OnClickedBlock);

            if (spotlight)
            {
                spotlightAnimator = spotlight.GetComponent<Animator>();
            }
        }

        /// <summary>
        /// The extra object is stored here but only activated in Update, after the layout. enabled
        /// is set last so that one Update runs even if the component was left disabled.
        /// </summary>
        public virtual void FocusOn(Sprite pointerImage, Rect focusPoint, float pointerAngle, Vector2 pivotToPointAt, bool showSpotlight, bool fadeSpotlightIn, GameObject additionalObj)
        {
            gameObject.SetActive(true);
            pointerImageView.sprite = pointerImage != null ? pointerImage : defaultPointer;
            Reposition(focusPoint, pointerAngle, pivotToPointAt, showSpotlight, fadeSpotlightIn);
            this.additionalObject = additionalObj;
            enabled = true;
        }

        /// <summary>
        /// The focus rect is read with its origin at the overlay's lower left: the lower block's
        /// height is position.y and the upper block starts at position.y + height. The left block
        /// spans x from 0 to position.x, and the right block spans from position.x + width to the
        /// right edge.
        /// </summary>
        public void Reposition(Rect focusPoint)
        {
            Vector2 pointedPosition = focusPoint.position + MathsUtils.MultiplyChannels(pivotToPointAt, focusPoint.width, focusPoint.height);
            pointer.anchoredPosition = pointedPosition;
            if (spotlight)
            {
                spotlight.anchoredPosition = pointedPosition;
            }
            upperBlock.SetBottom(focusPoint.position.y + focusPoint.height);
            lowerBlock.SetHeight(focusPoint.position.y);
            leftBlock.SetY(focusPoint.position.y);
            leftBlock.SetHeight(focusPoint.height);
            leftBlock.SetWidth(focusPoint.position.x);
            rightBlock.SetY(focusPoint.position.y);
            rightBlock.SetHeight(focusPoint.height);
            rightBlock.SetLeft(focusPoint.position.x + focusPoint.width);
        }

        static readonly int SPOTLIGHT_FADE_IN_TRIGGER = Animator.StringToHash("FadeIn");

        public void Reposition(Rect focusPoint, float pointerAngle, Vector2 pivotToPointAt, bool showSpotlight, bool fadeSpotlightIn)
        {
            // Must be stored before Reposition(focusPoint), which reads this field to place the
            // pointer and spotlight.
            this.pivotToPointAt = pivotToPointAt;

            Vector3 initialAngles = pointer.eulerAngles;
            // Normalises the angle to 0..360 and mirrors pointers that face left. For example, -45
            // becomes 315 and stays unflipped, while 120 becomes -60 with a scale X of -1.
            if (pointerAngle < 0f)
            {
                pointerAngle += 360f;
            }
            bool flip = pointerAngle > 90 && pointerAngle < 270;
            if (flip)
            {
                pointerAngle -= 180;
            }
            pointer.SetScaleX(flip ? -1 : 1);

            initialAngles.z = pointerAngle;
            pointer.eulerAngles = initialAngles;

            Reposition(focusPoint);

            if (spotlight)
            {
                spotlight.gameObject.SetActive(showSpotlight);
                // Without a spotlight, the flag is left as it was, and Update also needs the
                // animator, so no trigger fires.
                this.fadeSpotlightIn = showSpotlight && fadeSpotlightIn;
            }
        }

        public void Hide(bool hideAdditionalObject = true)
        {
            // The whole overlay is deactivated, so Update stays off until FocusOn shows it again.
            gameObject.SetActive(false);
            if (additionalObject && hideAdditionalObject)
            {
                additionalObject.SetActive(false);
            }
        }

        public event System.Action OnClickedOutside;

        private bool fadeSpotlightIn;
        private Vector2 pivotToPointAt;

        /// <summary>
        /// Runs for a single frame per FocusOn because it disables itself at the end.
        /// </summary>
        protected void Update()
        {
            if (additionalObject)
            {
                additionalObject.SetActive(true);
                additionalObject.transform.SetParent(transform);
            }
            if (fadeSpotlightIn && spotlightAnimator) {
                spotlightAnimator.SetTrigger(SPOTLIGHT_FADE_IN_TRIGGER);
            }

            enabled = false;
        }

        void OnClickedBlock()
        {
            if (OnClickedOutside != null)
            {
                OnClickedOutside();
            }
        }

    }

}
