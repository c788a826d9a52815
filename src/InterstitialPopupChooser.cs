/*
 * On each enable, asks for the current interstitial popup and passes it to the UI unless it
 * matches the last one chosen.
 */
using UnityEngine;
using Engine;

public class InterstitialPopupChooser : MonoBehaviour
{
    private Menu lastPopupChosen;

    void OnEnable()
    {
        Menu popup = InterstitialPopups.GetPopup();
        if (popup == Menu.None) return;

        if (lastPopupChosen == popup) return;
        lastPopupChosen = popup;
        InterstitialPopups.SetInterstitialPopup(popup);
    }
}
