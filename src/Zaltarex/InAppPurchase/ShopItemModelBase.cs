using UnityEngine;
using Zaltarex.UI;

namespace Zaltarex.InAppPurchase {
	/// <summary>Hands a shop item's config (id, price, currency) to the buttons and texts that buy or show it.</summary>
	[CreateAssetMenu(menuName = "Shop/Item Model")]
	public class ShopItemModelBase : ScriptableObject, IModel {
		[SerializeField] private ShopItemConfig item;

		public virtual ShopItemConfig Item {
			get { return item; }
		}
	}
}
