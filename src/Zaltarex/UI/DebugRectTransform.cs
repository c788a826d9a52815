/*
 * Inspector mirror of a RectTransform's layout values for debugging. Values are captured in Awake
 * and again whenever Read Values is chosen from the component's context menu; editing these fields
 * does not change the transform.
 */
using UnityEngine;

namespace Zaltarex.UI {
	public class DebugRectTransform : ZaltarexUIBehaviour {
        [SerializeField] protected Vector2 anchoredPosition;
        [SerializeField] protected Vector2 anchorMin;
        [SerializeField] protected Vector2 anchorMax;
        [SerializeField] protected Vector2 offsetMin;
        [SerializeField] protected Vector2 offsetMax;
        [SerializeField] protected Vector2 pivot;
        /// <summary>
        /// Holds sizeDelta, which equals the real size only when both anchors coincide.
        /// </summary>
        [SerializeField] protected Vector2 size;
        [SerializeField] protected Rect rect;


        protected void Awake() {
            ReadValues();
        }

        [ContextMenu("Read Values")]
        public void ReadValues() {
            anchoredPosition = rectTransform.anchoredPosition;
            anchorMin = rectTransform.anchorMin;
            anchorMax = rectTransform.anchorMax;
            offsetMin = rectTransform.offsetMin;
            offsetMax = rectTransform.offsetMax;
            pivot = rectTransform.pivot;
            size = rectTransform.sizeDelta;
            rect = rectTransform.rect;
        }
	}
}
