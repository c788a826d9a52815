/*
 * Fills the buy-mode popup from string parameters. Each key is optional: a missing key leaves that
 * child's current content unchanged. The image changes only when both the atlas and image keys are
 * present. The price is shown as the given text with no formatting, unlike the buy buttons.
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
	public class BuyModePopup : MonoBehaviour, IUIScript
	{
		public void Init(Dictionary<string, string> parameters)
		{
			if (parameters == null)
				return;

			// With only one of the two keys present, the current image stays.
			if (parameters.ContainsKey("imageAtlas") && parameters.ContainsKey("image"))
			{
				Image background = ComponentUtils.FindChildComponent<Image>(gameObject, "BuyModeImage");
				ComponentUtils.SetImage(background, parameters["imageAtlas"], parameters["image"]);
			}
			
			if (parameters.ContainsKey("text1"))
			{
				Text text = ComponentUtils.FindChildComponent<Text>(gameObject, "BuyModeText1");
				text.text = parameters["text1"];
			}

			if (parameters.ContainsKey("text2"))
			{
				Text text = ComponentUtils.FindChildComponent<Text>(gameObject, "BuyModeText2");
				text.text = parameters["text2"];
			}

			if (parameters.ContainsKey("levelText"))
			{
				// Each text goes to a child found by name, so the popup needs children named
				// BuyModeText1, BuyModeText2, ReachLevel and ModePrice.
				Text levelText = ComponentUtils.FindChildComponent<Text>(gameObject, "ReachLevel");
				levelText.text = parameters["levelText"];
			}

			if (parameters.ContainsKey("price"))
			{
				Text priceText = ComponentUtils.FindChildComponent<Text>(gameObject, "ModePrice");
				priceText.text = parameters["price"];
			}
		}
	}
}
