/*
 * Draws when free-continue ownership equals drawIfOwned: with true it draws for owners, and with
 * false for non-owners. The message is ignored.
 */
using Zaltarex.UI;
using UnityEngine;

namespace Product.UI
{
    public class DrawIfFreeContinueOwned : ShouldDrawBase
    {
        [SerializeField]
        private ContinueModel continueModel;
        [SerializeField]
        private bool drawIfOwned = true;

        public override bool ShouldDraw(object message = null)
        {
            return drawIfOwned == continueModel.IsFreeContinueOwned();
        }
    }
}
