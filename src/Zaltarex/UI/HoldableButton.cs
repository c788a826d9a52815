/*
 * Exposes Selectable's protected IsPressed state so other code can poll whether the button is
 * being held.
 */
using UnityEngine.UI;

namespace Zaltarex.UI
{
    public class HoldableButton : Button
    {
        public bool IsBeingPressed
        {
            get
            {
                return IsPressed();
            }
        }
    }
}
