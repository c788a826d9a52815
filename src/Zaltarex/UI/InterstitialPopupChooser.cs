/*
 * Each time it is drawn, looks up the interstitial popup for the menu this object sits under and
 * applies it, unless it is the same popup chosen last time. When no popup is found, an optional
 * static callback may name one, which is only recorded as the last choice and not applied.
 */
using System;
using Zaltarex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.UI
{
    /// <summary>
    /// checks for the current top menu and chooses for it a interstitial popup
    /// </summary>
    public class InterstitialPopupChooser : DrawableBase
    {
        [EnumBasedString(typeof(Menu))]
        private string lastPopupChosen;

        public string currentMenu;

        public static event Func<string> OnNoPopupChosen;

        protected void Start()
        {
            // Resolved again in OnDraw for as long as it is still the none menu.
            currentMenu = ZaltarexMenu.GetParentMenu(gameObject);
        }

        public override bool OnDraw()
        {
            if (!base.OnDraw())
                return false;

            if (UIManager.IsNoneMenu(currentMenu))
                currentMenu = ZaltarexMenu.GetParentMenu(gameObject);

            var popup = InterstitialPopups.GetPopup(currentMenu);
            if (popup == null)
            {
                if (OnNoPopupChosen != null)
                {
                    var overriden = OnNoPopupChosen();
                    if (!UIManager.IsNoneMenu(overriden))
                        lastPopupChosen = overriden;
                }
                return true;
            }
            // Skips re-applying the popup that is already set, so repeated draws do not call
            // SetInterstitialPopup again.
            if (lastPopupChosen == popup.popup)
                return true;
            lastPopupChosen = popup.popup;
            InterstitialPopups.SetInterstitialPopup(popup.popup, popup.Parameters);

            return true;
        }
    }
}
