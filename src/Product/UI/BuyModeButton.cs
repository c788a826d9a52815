/*
 * Sells a locked game mode for coins. Init finds the mode's config by itemId and hides the button
 * if the mode is already unlocked. It then shows the price. A purchase unlocks the mode, closes
 * the popup through the required PopupDismisser, and raises Shop.OnGameModeUnlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.UI
{
	[RequireComponent(typeof(Button), typeof(PopupDismisser))]
	public class BuyModeButton : PurchaseWithCoinsButton, IUIScript
	{
		private Shop.GameModeConfig gameModeConfig;

		public void Init(Dictionary<string, string> parameters)
		{
			if (parameters == null)
				return;

			if (parameters.ContainsKey("itemId"))
			{
				GameState.GameMode gameMode = EnumUtils.ParseEnum<GameState.GameMode>(parameters["itemId"]);
				gameModeConfig = Shop.gameModesConfig[gameMode];
				// Any state other than Locked hides the button, so an unlocked mode is never
				// offered again.
				if (GameState.GameModes[gameMode] != GameState.GameModeState.Locked)
				{
					gameObject.SetActive(false);
					return;
				}

				itemId = gameModeConfig.item.ToString();
				price = gameModeConfig.price;

				Text priceText = ComponentUtils.FindChildComponent<Text>(gameObject, "ModePrice");
				priceText.text = GetPriceString();
			}
		}

		protected override void OnPurchased()
		{
			GameState.GameModes[gameModeConfig.item] = GameState.GameModeState.Unlocked;
			GetComponent<PopupDismisser>().Dismiss();

			// The null check skips the event when no listener has subscribed.
			if (Shop.OnGameModeUnlocked != null)
				Shop.OnGameModeUnlocked();
		}
	}
}
