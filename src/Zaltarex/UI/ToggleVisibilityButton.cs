/*
 * Clicking shows or hides objectToToggle. An inactive object is drawn through ZaltarexMenu.DrawUI
 * with forceDraw, and an active one is deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI
{
    public class ToggleVisibilityButton : OrderedClicksButton
    {
        public GameObject objectToToggle;
        public bool forceDraw = true;
        
        public override void OnClick()
        {
            // Uses activeInHierarchy, so an object that is active itself but sits under an
            // inactive parent is drawn rather than hidden.
            bool toggle = !objectToToggle.activeInHierarchy;
            if (toggle)
            {
                ZaltarexMenu.DrawUI(objectToToggle, forceDraw, false);
            }
            else
            {
                objectToToggle.SetActive(false);
            }
        }        
    }
}
