/*
 * Points the shared UIScroller logic at the y axis by reading and writing only the y channel of
 * positions.
 */
using Zaltarex.Utils;
using UnityEngine;

namespace Zaltarex.UI
{
    public class UIVerticalScroller : UIScroller
    {

        public override float GetPosition(Vector2 position)
        {
            return position.y;
        }

        public override Vector2 SetPosition(Vector2 position, float value)
        {
            position.y = value;
            return position;
        }
    }
}
