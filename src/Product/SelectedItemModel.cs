/*
 * Holds the item the player has selected, with its category, and stands in for it as an IItemModel
 * by forwarding each member to Model. Those members, other than Model and ItemCategory, throw
 * while nothing is selected. A RequestSelectItemMessage sets the selection, dispatches
 * SelectedItemUpdatedMessage and equips the item if it is unlocked. A CurrentPanelChangedMessage
 * clears the selection.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.Messages;
using Zaltarex.UI;

namespace Product
{
	[CreateAssetMenu(menuName = "Hopeless/Setup/Selected Item Model")]
	public class SelectedItemModel : ZaltarexScriptableObject, IItemModel, IMessageHandler
	{
		public IItemModel Model { get; set; }
		public IItemsCategoryModel ItemCategory { get; set; }

		public string Id
		{
			get { return Model.Id; }
		}

		public Sprite Icon
		{
			get { return Model.Icon; }
		}

		public string Name
		{
			get { return Model.Name; }
		}

		public bool IsUnlocked
		{
			get { return Model.IsUnlocked; }
		}

		public bool IsEquipped
		{
			get { return Model.IsEquipped; }
		}

		public void Unlock()
		{
			Model.Unlock();
		}

		public void Equip()
		{
			Model.Equip();
		}


		public override void OnGameAwake()
		{
			base.OnGameAwake();
			GlobalMessagesHub.Instance.Subscribe<RequestSelectItemMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<CurrentPanelChangedMessage>(this);
		}

		public void OnMessage<T>(T message) where T : class
		{
			if (message.GetType() == typeof(RequestSelectItemMessage))
			{
				RequestSelectItemMessage selectMessage = message as RequestSelectItemMessage;
				SelectItem(selectMessage);
				return;
			
			}
			if (message.GetType() == typeof(CurrentPanelChangedMessage))
			{
				// Only Model is cleared; ItemCategory keeps its last value, so checks elsewhere
				// test Model for null first.
				Model = null;
				GlobalMessagesHub.Instance.Dispatch(SelectedItemUpdatedMessage.instance);
			}
		}

		private void SelectItem(RequestSelectItemMessage selectMessage)
		{
			Model = selectMessage.itemModel;
			ItemCategory = selectMessage.categoryModel;
			GlobalMessagesHub.Instance.Dispatch(SelectedItemUpdatedMessage.instance);
			// The update is dispatched before equipping, so listeners learn of the new selection
			// before any dispatch that equipping makes.
			if (IsUnlocked)
			{
				Equip();
			}
		}

		public string GetText(int index = 0)
		{
			// Returns the selected item's name whatever the index.
			return Name;
		}
	}
}
