/*
 * Applies a scroll position as this element's y coordinate for the items list.
 */
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    public class VerticalItemsList : ScrollableItemsList
    {

        protected override void SetPosition(float scrollPosition)
        {
            rectTransform.SetY(scrollPosition);
        }
    }
}
