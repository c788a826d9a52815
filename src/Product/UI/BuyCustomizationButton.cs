/*
 * Sells a customization item for coins. Init looks up the item in the shop catalogue by its itemId
 * parameter, sets the price and price label, and hides the button unless the item is still Locked.
 * A purchase equips the item at once and hides the button.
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
	public class BuyCustomizationButton : PurchaseWithCoinsButton, IUIScript
	{
		private Shop.CustomizationConfig customizationConfig;

		public void Init(Dictionary<string, string> parameters)
		{
			if (parameters == null)
				return;

			if (parameters.ContainsKey("itemId"))
			{
				GameState.Customization customization = EnumUtils.ParseEnum<GameState.Customization>(parameters["itemId"]);
				// This throws KeyNotFoundException if the item is missing from
				// Shop.customizationsConfig.
				customizationConfig = Shop.customizationsConfig[customization];
				// Items already bought, whether equipped or not, hide the button so they cannot be
				// bought twice.
				if (GameState.CustomizationStatus[customization] != GameState.ItemStatus.Locked)
				{
					gameObject.SetActive(false);
					return;
				}

				itemId = customizationConfig.item.ToString();
				price = customizationConfig.price;

				Text priceText = ComponentUtils.FindChildComponent<Text>(gameObject, "ItemPrice");
				priceText.text = GetPriceString();
			}
		}

		protected override void OnPurchased()
		{
			GameState.CustomizationStatus[customizationConfig.item] = GameState.ItemStatus.Equipped;
			gameObject.SetActive(false);
		}
	}
}
