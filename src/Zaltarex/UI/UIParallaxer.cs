/*
 * Moves this element by a per-axis fraction of a target's movement to make a parallax effect.
 * Awake picks the target: the assigned reference, else the tagged object, else the main canvas. It
 * also records the starting positions, and Update then scales the target's displacement.
 */
using UnityEngine;
using UnityEngine.UI;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    public class UIParallaxer : ZaltarexUIBehaviour
    {
        public RectTransform target;
        [Tooltip("If no target reference can be assigned when defining the object (for example, if the object is in a prefab and the target is outside of it), enter the tag of the target here.\nIf left empty, will use the main canvas as a target.")]
        public string targetTag;
        [Tooltip("0 = No movement; 1 = No parallax, match the target position")]
        public Vector2 parallaxFactor = Vector2.zero;

        private Vector2 offset;
        private Vector2 startPosition;

        protected void Awake()
        {
            if (target == null)
            {
                if (!string.IsNullOrEmpty(targetTag))
                {
                    var newTarget = GameObject.FindGameObjectWithTag(targetTag);
                    if (newTarget)
                        target = newTarget.GetComponent<RectTransform>();
                }
                if (target == null)
                    target = UIManager.instance.canvas.GetComponent<RectTransform>();
            }
            startPosition = rectTransform.anchoredPosition;
            offset = startPosition - target.anchoredPosition;
        }

        /// <summary>
        /// Applies the parallax position right away instead of waiting for the next frame's Update.
        /// </summary>
        public void UpdateNow()
        {
            Update();
        }

        protected void Update()
        {
            // Since offset is startPosition minus the target's starting position, this reduces to
            // the target's displacement since Awake. For example, a target moved 100 in x with
            // factor 0.5 shifts this element by 50.
            var changes = target.anchoredPosition - startPosition + offset;
            rectTransform.anchoredPosition = startPosition + changes.MultiplyChannels(parallaxFactor);
        }
    }
}
