/*
 * Toggles a bought customization between equipped and unequipped and shows the matching sprite.
 * Init picks the item from the shop catalogue by itemId. Clicks flip its status in GameState and
 * refresh the image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.UI
{
	[RequireComponent(typeof(Button), typeof(Image))]
	public class EquipCustomizationButton : MonoBehaviour, IUIScript
	{
		public Sprite equipImage;

		private Sprite equippedImage;
		private Image imageComponent;
		private Shop.CustomizationConfig customizationConfig;
		
		protected void Awake()
		{
			imageComponent = GetComponent<Image>();
			// The sprite set in the editor is the equipped image, and equipImage is the one shown
			// for an unequipped item.
			equippedImage = imageComponent.sprite;
		}
		
		protected void Start()
		{
			Button button = GetComponent<Button>();
			button.onClick.AddListener(OnClick);
		}

		protected void OnEnable()
		{
			// Unity calls OnEnable before Start, and possibly before Init, so SetButtonImage
			// returns early while no item is set.
			SetButtonImage();
		}

		public void Init(Dictionary<string, string> parameters)
		{
			if (parameters == null)
				return;

			if (parameters.ContainsKey("itemId"))
			{
				GameState.Customization customization = EnumUtils.ParseEnum<GameState.Customization>(parameters["itemId"]);
				customizationConfig = Shop.customizationsConfig[customization];
				
				SetButtonImage();
			}
		}

		private void OnClick()
		{
			// Only Unequipped and Equipped swap. Any other status, such as Locked, is left as it
			// is, and the image is still refreshed.
			switch (GameState.CustomizationStatus[customizationConfig.item])
			{
				case GameState.ItemStatus.Unequipped:
					GameState.CustomizationStatus[customizationConfig.item] = GameState.ItemStatus.Equipped;
					break;
				case GameState.ItemStatus.Equipped:
					GameState.CustomizationStatus[customizationConfig.item] = GameState.ItemStatus.Unequipped;
					break;
			}
			
			SetButtonImage();
		}

		private void SetButtonImage()
		{
			if (customizationConfig == null)
				return;

			switch (GameState.CustomizationStatus[customizationConfig.item])
			{
				case GameState.ItemStatus.Unequipped:
					imageComponent.sprite = equipImage;
					break;
				// Every status except Unequipped, including Locked, shows the equipped sprite.
				default:
					imageComponent.sprite = equippedImage;
					break;
			}
		}
	}
}
