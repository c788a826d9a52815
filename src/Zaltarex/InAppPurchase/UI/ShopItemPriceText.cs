/*
 * Drawable that writes the model item's raw price into a text component whenever the base draw
 * check passes.
 */
using Zaltarex.UI;
using UnityEngine;

namespace Zaltarex.InAppPurchase.UI {
	public class ShopItemPriceText : DrawableBase {
		[SerializeField] TextComponent priceText;

		[SerializeField] ShopItemModelBase model;

		public override bool OnDraw() {
			if (!base.OnDraw()) {
				return false;
			}

			priceText.Text = model.Item.Price.ToString();
			return true;
		}
	}
}
