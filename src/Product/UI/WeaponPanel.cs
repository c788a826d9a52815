/*
 * Fills a weapon detail panel from the shop's weapon config: Init reads the "itemId" parameter,
 * parses it into a weapon enum value, looks up that weapon's config and copies its image, title
 * and description into the ItemImage, ItemTitle and ItemDescription children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.UI
{
	public class WeaponPanel : MonoBehaviour, IUIScript
	{
		private Shop.WeaponConfig weaponConfig;

		public void Init(Dictionary<string, string> parameters)
		{
			// A null parameter set, or one without "itemId", leaves the panel unchanged.
			if (parameters == null)
			{
				return;
			}

			if (parameters.ContainsKey("itemId"))
			{
				var weaponType = EnumUtils.ParseEnum<GameState.Weapon>(parameters["itemId"]);

				weaponConfig = Shop.weaponsConfig[weaponType];

				{
					var image = gameObject.FindChildComponent<Image>("ItemImage");
					image.SetImage(weaponConfig.atlas, weaponConfig.image);
				}

				{
					var text = gameObject.FindChildComponent<Text>("ItemTitle");
					text.text = weaponConfig.title;
				}

				{
					var text = gameObject.FindChildComponent<Text>("ItemDescription");
					text.text = weaponConfig.description;
				}
			}
		}
	}
}
