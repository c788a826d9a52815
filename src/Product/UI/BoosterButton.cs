/*
 * Shows one booster from the offered list as a coin purchase. Init reads a booster index from the
 * UI parameters, sets the booster's image, broken image and price, and turns the button on.
 * OnPurchased shows the broken image and resolves a Gift into a real booster. It then adds the
 * result to the selected boosters and turns the button off.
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
	public class BoosterButton : PurchaseWithCoinsButton, IUIScript 
	{
		private const string BROKEN_IMAGE_PREFIX = "BoostBroken";
		
		private Image brokenImage;
		protected override void Awake()
		{
			base.Awake();
			
			brokenImage = ComponentUtils.FindChildComponent<Image>(gameObject, "Broken");
			
			saveState = false;
			itemType = "booster";
		}

		private Boosters.Booster boosterConfig;

		public void Init(Dictionary<string, string> parameters)
		{
			if (parameters == null)
				return;

			if (parameters.ContainsKey("boosterIndex"))
			{
				// Only "1" and "2" map to 1 and 2; any other value, or a missing one, maps to 0.
				int boosterIndex = (parameters["boosterIndex"] == "2" ? 2 : (parameters["boosterIndex"] == "1" ? 1 : 0));
				if (Boosters.offeredBoosters.Count <= boosterIndex)
					return;
				
				boosterConfig = Boosters.offeredBoosters[boosterIndex];
				// An already chosen booster returns here, so the broken image and button state are
				// not reset.
				if (Boosters.selectedBoosters.Contains(boosterConfig))
					return;

				itemId = boosterConfig.id.ToString();
				// The index is 1-based in the sprite name: index 0 gives "BoostBroken1".
				ComponentUtils.SetImage(brokenImage, boosterConfig.atlas, BROKEN_IMAGE_PREFIX + (boosterIndex + 1));
				
				Image image = GetComponent<Image>();
				ComponentUtils.SetImage(image, boosterConfig.atlas, boosterConfig.image);

				price = boosterConfig.price;
				Text priceText = ComponentUtils.FindChildComponent<Text>(gameObject, "BoosterPrice");
				Image coin = ComponentUtils.FindChildComponent<Image>(gameObject, "CoinIcon");
				// A zero price shows "FREE" and hides the coin icon.
				if (price == 0)
				{
					priceText.text = "FREE";
					coin.enabled = false;
				}
				else
				{
					priceText.text = GetPriceString();
					coin.enabled = true;
				}
				
			}
			// When there is no boosterIndex key, this still runs, hiding the broken image and
			// turning the button on.
			brokenImage.enabled = false;

			button.enabled = true;
		}
		
		protected override void OnPurchased()
		{
			brokenImage.enabled = true;

			if (boosterConfig.id == Boosters.ID.Gift)
			{
				// The unwrapped booster, not the Gift, is shown and added to the selection.
				boosterConfig = Boosters.UnwrapGiftBooter();

				Image image = gameObject.GetComponent<Image>();
				ComponentUtils.SetImage(image, boosterConfig.atlas, boosterConfig.image);
			}
			
			Boosters.selectedBoosters.Add(boosterConfig);
			
			button.enabled = false;
		}
	}
}
