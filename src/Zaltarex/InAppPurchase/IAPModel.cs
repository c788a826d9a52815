/*
 * A store product set up as an asset; its getters return the inspector values, and ownership is
 * asked of IAP by the full product id.
 */
using UnityEngine;

namespace Zaltarex.InAppPurchase {
	/// <summary>One product of the store, named by the last part of its id.</summary>
	[CreateAssetMenu(menuName = "Shop/IAP Model")]
	public class IAPModel : ScriptableObject, IIAPModel {
		[Tooltip("Enter the last part of the product id. For example, for com.zaltarex.mygame.doublecoins, just type 'doublecoins'")]
		[SerializeField] private string iapId;
		[SerializeField] private float discountFactor = 1f;
		[SerializeField] private float defaultPriceInUSD;
		[SerializeField] private bool consumable;

		public string GetIapId() { return iapId; }
		public float GetDiscountFactor() { return discountFactor; }
		public float GetDefaultPriceInUSD() { return defaultPriceInUSD; }
		public bool IsConsumable() { return consumable; }

		public bool IsOwned() {
			// The stored id is only the last part, so it is widened to the full product id before
			// the lookup.
			return IAP.IsOwned(IAP.PrependGameNamespace(iapId));
		}
	}
}
