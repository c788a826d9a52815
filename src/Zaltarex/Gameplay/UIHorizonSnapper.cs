/*
 * Each frame, bends this element along a parabola by its horizontal distance from a target. The
 * height grows with the squared distance and the z rotation grows linearly with it.
 */
using Zaltarex.UI;
using Zaltarex.Utils;
using UnityEngine;

namespace Zaltarex.Gameplay
{
    public class UIHorizonSnapper : ZaltarexUIBehaviour
    {
        public RectTransform target;
        public float yAtZero;
        public float slope;
        public float rotationSlope;
        public float offset;

        protected void Update()
        {
            // The offset is overwritten every frame, so an inspector value never lasts. For
            // example, distance 10 and slope 0.5 give y = yAtZero + 50.
            offset = target.anchoredPosition.x - rectTransform.GetCombinedAnchoredPosition().x;

            var pos = rectTransform.anchoredPosition;
            pos.y = yAtZero + offset * offset * slope;
            rectTransform.anchoredPosition = pos;

            var angle = rectTransform.eulerAngles;
            angle.z = offset * rotationSlope % 360;
            rectTransform.eulerAngles = angle;
        }
    }
}
