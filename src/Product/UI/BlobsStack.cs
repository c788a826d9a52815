/*
 * Shows the in-game stack of spare blobs. Fill sizes the stack from the player's balance, capped
 * at the number of icon slots. Each click while a game runs spends one blob and adds an emergency
 * blob to the game. When the stack was filled empty, a click opens the blob shop instead. All
 * static access goes through the single instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.UI
{
	[RequireComponent(typeof(Button), typeof(Image), typeof(CanvasGroup))]
	public class BlobsStack : MonoBehaviour
	{
		/// <summary>
		/// The last BlobsStack to run Awake becomes the target of Fill and Count. Count assumes an
		/// instance exists.
		/// </summary>
		private static BlobsStack instance;

		public Image[] blobs;
		public Image empty;
		public Image addIcon;
		public Sprite emptyAddIcon;
		private Sprite activeAddIcon;
		
		public static bool shouldOpenShopIfEmpty = true;
		
		private CanvasGroup canvasGroup;

		public static int Count
		{
			get
			{
				return instance.blobsInStack;
			}
		}

		protected void Awake()
		{
			instance = this;
			
			activeAddIcon = addIcon.sprite;
			Button button = GetComponent<Button>();
			button.onClick.AddListener(OnClick);
			canvasGroup = GetComponent<CanvasGroup>();
		}
		
		public static void Fill()
		{
			if (instance == null)
				return;
				
			// Example: with 5 icon slots and 12 blobs owned, the stack shows 5; with 0 owned, it
			// shows 0.
			int count = Mathf.Min(instance.blobs.Length, (int) GameState.instance.Blobs);

			// This is true only when the stack starts empty. When the player empties it by
			// clicking, the flag stays false, so the empty image stays hidden.
			shouldOpenShopIfEmpty = count == 0;
			instance._SetCount(count);		
			
			instance.canvasGroup.interactable = true;
			instance.canvasGroup.blocksRaycasts = true;
		}

		private void OnClick()
		{
			if (!GameImpl.instance.isRunning)
				return;
			
			if (blobsInStack > 0)
			{
				// The guard keeps the unsigned balance from wrapping below zero. The stack count
				// and BlobsAdded still change.
				if (GameState.instance.Blobs > 0)
					GameState.instance.Blobs--;
				GameState.instance.BlobsAdded++;
				
				_SetCount(blobsInStack - 1);
				
				GameImpl.instance.AddEmergencyBlob();
				
				// Once the last blob is used, the stack stops taking clicks until Fill turns them
				// back on.
				if (blobsInStack == 0)
				{
					canvasGroup.interactable = false;
					canvasGroup.blocksRaycasts = false;
				}
			}
			else if (shouldOpenShopIfEmpty)
				UIManager.instance.ToggleMenu(Menu.ShopBlobsMenu);
		}

		private int blobsInStack;

		private void _SetCount(int count)
		{
			blobsInStack = count;
			for (int blobIndex = 0; blobIndex < blobs.Length; blobIndex++)
			{
				blobs[blobIndex].enabled = (blobIndex < blobsInStack);
			}

			// The empty image appears only when the stack was filled with nothing.
			empty.enabled = (blobsInStack == 0 && shouldOpenShopIfEmpty);

			if (blobsInStack == 0)
				addIcon.sprite = emptyAddIcon;
			else
				addIcon.sprite = activeAddIcon;
		}
	}
}
