/*
 * Switches the double-coins button between its buyable look and its owned look. It refreshes when
 * enabled and whenever the double-coins purchase event fires. Once the upgrade is owned, the
 * button cannot be clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.UI;
using Product.InAppPurchase;
using Zaltarex.Utils;

namespace Product.UI
{
	[RequireComponent(typeof(Button), typeof(Image))]
	public class DoubleCoinsButton : MonoBehaviour 
	{
		public Sprite doubleCoinsOwnedImage;
		
		private Sprite doubleCoinsCanPurchaseImage;
		private Image imageComponent;
		private Button buttonComponent;
		
		protected void Awake()
		{
			imageComponent = GetComponent<Image>();
			// The sprite set in the editor is kept as the buyable image.
			doubleCoinsCanPurchaseImage = imageComponent.sprite;
			buttonComponent = GetComponent<Button>();
		}

		protected void OnEnable()
		{
			SetButtonImage();
			// Subscribing here and unsubscribing in OnDisable keeps re-enabling from adding the
			// handler twice. A hidden button is not updated until it is enabled again.
			GameIAP.OnDoubleCoinsPurchased += SetButtonImage;
		}

		protected void OnDisable()
		{
			GameIAP.OnDoubleCoinsPurchased -= SetButtonImage;
		}

		private void SetButtonImage()
		{
			if (GameState.instance.DoubleCoins)
			{
				imageComponent.sprite = doubleCoinsOwnedImage;
				buttonComponent.interactable = false;
			}
			else
			{
				imageComponent.sprite = doubleCoinsCanPurchaseImage;
				buttonComponent.interactable = true;
			}
		}
	}
}
