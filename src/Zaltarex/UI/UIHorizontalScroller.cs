/*
 * Points the shared UIScroller logic at the x axis by reading and writing only the x channel of
 * positions.
 */
using UnityEngine;

namespace Zaltarex.UI
{
    public class UIHorizontalScroller : UIScroller
    {
        public override float GetPosition(Vector2 position)
        {
            return position.x;
        }

        public override Vector2 SetPosition(Vector2 position, float value)
        {
            position.x = value;
            return position;
        }
    }
}
