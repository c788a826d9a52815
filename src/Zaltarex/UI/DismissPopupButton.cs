/*
 * Dismisses popups through the ButtonClickOrderHandler, registered at Awake with
 * clickExecutionOrder, so it runs in a set order among other click callbacks. Init shows or hides
 * the button from the popup's "dismissible" parameter unless activatedByCodeOrDrawables is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Zaltarex.UI
{
    [RequireComponent (typeof(Button), typeof (ButtonClickOrderHandler))]
    public class DismissPopupButton : PopupDismisser, IUIScript
    {
        public bool dismissAllPopups;
        [Tooltip("If not set, the object will be enabled or disabled according to whether or not the popup is dismissable. If is set, it will ignore that value")]
        public bool activatedByCodeOrDrawables;
        public int clickExecutionOrder = 9;

        protected void Awake()
        {
            ButtonClickOrderHandler clickOrder = GetComponent<ButtonClickOrderHandler>();
            clickOrder.RegisterClickCallback(Dismiss, clickExecutionOrder);
        }

        /// <summary>
        /// Enables or disables itself according to whether or not the popup is dismissible if params isn't defined
        /// </summary>
        public void Init(Dictionary<string, string> parameters)
        {
            if (activatedByCodeOrDrawables)
                return;

            bool enable = true;

            if (parameters != null && parameters.ContainsKey("dismissible"))
            {
                // Any value other than bool.TrueString ("True") hides the button, so lowercase
                // "true" also disables it. A null map or a missing key keeps it shown.
                if (parameters["dismissible"] != bool.TrueString)
                    enable = false;
            }

            gameObject.SetActive(enable);
        }

        public override void Dismiss()
        {
            if (dismissAllPopups)
            {
                // Keeps calling HideLastPopup until it reports false, instead of hiding just the
                // popup this button belongs to.
                while (UIManager.instance.HideLastPopup())
                {
                }
            }
            else
                base.Dismiss();
        }
    }

}
