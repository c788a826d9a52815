/*
 * Watches clicks on this UI element for two hidden tap sequences, with positions measured as
 * fractions of the screen size, and runs a cheat when one completes. Each click advances or resets
 * both counters independently. Three taps in the left fifth, then a tap in the bottom-middle area,
 * clear stored transactions, reset shop engagement and report a CHEAT event. Two taps in the right
 * fifth, one in the left fifth, then a tap in the top-middle area grant 50000 coins and report a
 * CHEAT event.
 */
using Product.Gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using Zaltarex;
using Zaltarex.Reporting;

namespace Product
{
    [RequireComponent(typeof(RectTransform))]
    public class Cheats : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Correct taps so far in the purchase-clearing sequence; at 3 the next tap decides, and
        /// any miss sends it back to 0.
        /// </summary>
        public int clearPurchases = 0;
        public int coins = 0;

        public void OnPointerClick(PointerEventData e)
        {
            // Reset shop engagement
            if (clearPurchases < 3)
            {
                // Start cheat
                if (e.position.x < Screen.width * 0.2f)
                    clearPurchases++;
                else
                    clearPurchases = 0;
            }
            else
            {
                // Screen y grows upward, so this is the middle half of the width within the bottom
                // quarter of the height.
                if (e.position.x > Screen.width * 0.25f && e.position.x < Screen.width * 0.75f && e.position.y < Screen.height * 0.25f)
                {
                    clearPurchases = 0;
                    Unibiller.clearTransactions();
                    GameState.instance.ShopEngagement = GameState.ShopEngagementType.Stranger;
                    var data = Zaltarex.Reporting.BI.GetDataObject();
                    data["type"] = "ClearTransactions";
                    Zaltarex.Reporting.BI.Event("CHEAT", data);
                }
                else
                    clearPurchases = 0;
            }

            // Add coins
            if (coins < 2)
            {
                // Start cheat
                if (e.position.x > Screen.width * 0.8f)
                    coins++;
                else
                    coins = 0;
            }
            else if (coins < 3)
            {
                // Continue cheat
                if (e.position.x < Screen.width * 0.2f)
                    coins++;
                else
                    coins = 0;
            }
            else
            {
                // This final tap must land in the middle half of the width within the top quarter
                // of the height.
                if (e.position.x > Screen.width * 0.25f && e.position.x < Screen.width * 0.75f && e.position.y > Screen.height * 0.75f)
                {
                    coins = 0;
                    Zaltarex.InAppPurchase.CurrencyManager.EarnAmount(Currency.Coins, 50000, false);
                    var data = Zaltarex.Reporting.BI.GetDataObject();
                    data["type"] = "Coins";
                    Zaltarex.Reporting.BI.Event("CHEAT", data);
                }
                else
                    coins = 0;
            }
        }
    }
}
