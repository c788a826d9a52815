/*
 * Each frame, copies a target RectTransform's anchored x, plus a fixed offset, onto this element
 * and leaves its own y untouched.
 */
using UnityEngine;
using Zaltarex.UI;

namespace Zaltarex.Gameplay
{
    public class UIFollowX : ZaltarexUIBehaviour
    {
        public RectTransform target;
        public float offset;

        protected void Update()
        {
            var pos = rectTransform.anchoredPosition;
            pos.x = target.anchoredPosition.x + offset;
            rectTransform.anchoredPosition = pos;
        }
    }
}
