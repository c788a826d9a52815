/*
 * Shows a customization item's image, title and description, looked up by the itemId parameter.
 * Init needs the Shop catalogue loaded and children named ItemImage, ItemTitle and
 * ItemDescription. It changes no item status.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.UI
{
	public class CustomizationPanel : MonoBehaviour, IUIScript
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

				Image image = ComponentUtils.FindChildComponent<Image>(gameObject, "ItemImage");
				ComponentUtils.SetImage(image, customizationConfig.atlas, customizationConfig.image);

				Text text = ComponentUtils.FindChildComponent<Text>(gameObject, "ItemTitle");
				text.text = customizationConfig.title;
				text = ComponentUtils.FindChildComponent<Text>(gameObject, "ItemDescription");
				text.text = customizationConfig.description;
			}
		}
	}
}
