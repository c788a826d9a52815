/*
 * Shop item config that adds a sprite icon, which is set in the inspector and exposed read-only.
 */
using UnityEngine;

namespace Zaltarex.InAppPurchase {
	[CreateAssetMenu(menuName = "Shop/Item With Icon Config")]
	public class ShopItemWithIconConfig : ShopItemConfig {
		[SerializeField] private Sprite icon;

		public Sprite Icon { get { return icon; } }
	}
}
