/*
 * Before the MenuButton acts, unsets the currently set interstitial popup depending on whether
 * that popup is in the listed names.
 */
using UnityEngine;
using System.Linq;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(MenuButton))]
    public class InterstitialCancelerButton : MonoBehaviour
    {
        [Utils.EnumBasedString(typeof(Menu))]
        public string[] interstitials;
        public CancelType cancelType;
        private bool blacklist;

        protected void Awake()
        {
            blacklist = cancelType == CancelType.blacklist;
            
            MenuButton mb = GetComponent<MenuButton>();
            mb.beforeCallback += CancelInterstitials;
        }

        private void CancelInterstitials()
        {
            // Blacklist cancels popups in the list and whitelist cancels popups not in it. For
            // example, with blacklist a listed popup makes both sides true, and with whitelist an
            // unlisted popup makes both sides false.
            if (blacklist == interstitials.Contains(InterstitialPopups.GetCurrentlySetPopup()))
            {
                InterstitialPopups.UnsetInterstitialPopup();
            }
        }

        public enum CancelType
        {
            whitelist,
            blacklist
        }
    }
}
