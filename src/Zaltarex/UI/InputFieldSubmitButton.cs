/*
 * Keeps a send button interactable only while the input text has at least minimumInputLength
 * characters. Otherwise it disables the button, swaps the button's image to disabledSprite and
 * shows disabledButton. Awake records the image's original sprite so that UpdateButtonStatus can
 * restore it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zaltarex.UI
{
	public class InputFieldSubmitButton : MonoBehaviour
	{
		[SerializeField]
		private Button	sendButton;
		[Header("Optional")]
		[SerializeField]
		private Image		sendButtonImage;
		[SerializeField]
		private Sprite	disabledSprite;
		[SerializeField]
		private GameObject disabledButton;
		private Sprite	activeSprite;
		[SerializeField]
		private int		minimumInputLength = 1;

		protected void Awake()
		{
			// The active sprite is captured only when a disabled sprite exists, since swapping
			// happens only then. A missing image falls back to the first Image on the button or
			// its children.
			if (this.disabledSprite != null)
			{
				if (this.sendButtonImage == null)
				{
					this.sendButtonImage = sendButton.GetComponentInChildren<Image>();
				}
				if (this.sendButtonImage != null)
				{
					this.activeSprite = this.sendButtonImage.sprite;
				}
			}
		}

		private void UpdateButtonStatus(string inputText)
		{
			if (!sendButton)
			{
				return;
			}
			// With the default minimum of 1, empty text disables the button and any single
			// character enables it.
			if (inputText.Length < this.minimumInputLength)
			{
				this.sendButton.interactable = false;
				if (this.sendButtonImage != null && this.disabledSprite != null)
				{
					this.sendButtonImage.sprite = this.disabledSprite;
				}
				if (disabledButton)
				{
					disabledButton.SetActive(true);
				}
			}
			else
			{
				this.sendButton.interactable = true;
				if (this.sendButtonImage != null && this.activeSprite != null)
				{
					this.sendButtonImage.sprite = this.activeSprite;
				}
				if (disabledButton)
				{
					disabledButton.SetActive(false);
				}
			}
		}
	}
}
