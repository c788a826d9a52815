/*
 * Hidden tap sequence: three taps in the left fifth of the screen arm it, then a tap in the lower
 * middle area clears Unibiller's stored transactions.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class Cheats : MonoBehaviour, IPointerClickHandler {

	public int clearPurchases;

	public void OnPointerClick(PointerEventData e) {
		if (clearPurchases < 3) {
			if (e.position.x < Screen.width * 0.2f) {
				clearPurchases++;
			}
			else {
				clearPurchases = 0;
			}
		}
		else if (e.position.x > Screen.width * 0.25f && e.position.x < Screen.width * 0.75f && e.position.y < Screen.height * 0.25f) {
			clearPurchases = 0;
			Unibiller.clearTransactions();
		}
	}
}
