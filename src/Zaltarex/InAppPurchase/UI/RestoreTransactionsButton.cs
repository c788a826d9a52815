/*
 * Button component that deactivates its own game object on Awake.
 */
using Zaltarex.InAppPurchase;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.InAppPurchase.UI {
	[RequireComponent(typeof(Button))]
	public class RestoreTransactionsButton : MonoBehaviour {
		protected void Awake() {
			gameObject.SetActive(false);
		}
	}
}
