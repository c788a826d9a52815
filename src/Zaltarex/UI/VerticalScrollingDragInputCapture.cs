/*
 * Specialises the drag-scrolling capture to the y axis. Positions are read and written through
 * their y channel, and the scroll value is passed to scrollingPoint's SetY.
 */
using Zaltarex.Utils;
using UnityEngine;

namespace Zaltarex.UI
{
    public class VerticalScrollingDragInputCapture : ScrollingDragInputCapture
    {
        public override void SetScrollingPoint(float scrollValue)
        {
            scrollingPoint.SetY(scrollValue);
        }

        protected override float GetPosition(Vector2 position)
        {
            return position.y;
        }

        protected override Vector2 SetPosition(Vector2 position, float value)
        {
            position.y = value;
            return position;
        }
    }
}
