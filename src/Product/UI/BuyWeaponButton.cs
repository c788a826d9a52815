/*
 * Sells a weapon for coins. Init finds the weapon's config by itemId and hides the button unless
 * the weapon is still Locked. It then shows the price. A purchase equips the weapon, records it as
 * the last weapon bought, and hides the button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.UI
{
	[RequireComponent(typeof(Button))]
	public class BuyWeaponButton : PurchaseWithCoinsButton, IUIScript
	{
		private Shop.WeaponConfig weaponConfig;

		public void Init(Dictionary<string, string> parameters)
		{
			if (parameters == null)
				return;

			if (parameters.ContainsKey("itemId"))
			{
				GameState.Weapon weapon = EnumUtils.ParseEnum<GameState.Weapon>(parameters["itemId"]);
				// This throws KeyNotFoundException if the weapon is missing from
				// Shop.weaponsConfig.
				weaponConfig = Shop.weaponsConfig[weapon];
				if (GameState.WeaponStatus[weapon] != GameState.ItemStatus.Locked)
				{
					gameObject.SetActive(false);
					return;
				}

				itemId = weaponConfig.item.ToString();
				price = weaponConfig.price;

				Text priceText = ComponentUtils.FindChildComponent<Text>(gameObject, "ItemPrice");
				priceText.text = GetPriceString();
			}
		}

		protected override void OnPurchased()
		{
			GameState.WeaponStatus[weaponConfig.item] = GameState.ItemStatus.Equipped;
			// Stores which weapon was bought most recently.
			GameState.instance.LastWeaponBought = weaponConfig.item;

			gameObject.SetActive(false);
		}
	}
}
