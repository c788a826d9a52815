/*
 * Draw condition that is true when any ShouldDrawBase component on the referenced object returns
 * true. It stops at the first true and is false when there are none.
 */
using UnityEngine;

namespace Zaltarex.UI
{
    public class DrawIfAny : ShouldDrawBase
    {
        [SerializeField] GameObject drawIfConditions;


        public override bool ShouldDraw(object message = null) {
            var childrenShouldDraw = drawIfConditions.GetComponents<ShouldDrawBase>();
            foreach (var child in childrenShouldDraw)
            {
                if (child.ShouldDraw(message))
                    return true;
            }
            return false;
        }
    }
}
