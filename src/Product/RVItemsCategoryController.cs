/*
 * Counts rewarded videos watched toward unlocking items, and unlocks an item once its required
 * count is reached. It subscribes to GunRewardedVideoSuccessMessage on game awake. Each such
 * message increments the item's count in GameState.RvsWatchedPerItem and asks RVItemsCategoryModel
 * how many videos remain. It then dispatches WatchedRvForItemMessage.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.Advertising;
using Zaltarex.Messages;

namespace Product
{
	[CreateAssetMenu(menuName = "Hopeless/Setup/RV Items Category Controller", fileName = "RVItemsCategoryController")]
	public class RVItemsCategoryController : ZaltarexScriptableObject, IMessageHandler
	{
		[SerializeField]
		private RVItemsCategoryModel rvItemsCategoryModel;
		private SelectedItemModel selectedItem;

		public override void OnGameAwake()
		{
			base.OnGameAwake();
			GlobalMessagesHub.Instance.Subscribe<GunRewardedVideoSuccessMessage>(this);
			selectedItem = ServiceLocator.Get<SelectedItemModel>();
		}
		
		public void OnMessage<T>(T message) where T : class
		{
			if (message.GetType() == typeof(GunRewardedVideoSuccessMessage))
			{
				GunRewardedVideoSuccessMessage rewardedVideoMessage = message as GunRewardedVideoSuccessMessage;
				OnAfterRvWatched(rewardedVideoMessage.GunModel);
			}
		}

		private void OnAfterRvWatched(IItemModel itemModel)
		{
			// Already unlocked items are ignored, so extra videos neither add to the count nor
			// dispatch anything.
			if (itemModel.IsUnlocked) return;
			
			if (GameState.RvsWatchedPerItem.ContainsKey(itemModel.Id))
			{
				GameState.RvsWatchedPerItem[itemModel.Id] ++;
			} else {
				GameState.RvsWatchedPerItem[itemModel.Id] = 1;
			}
			
			int rvsLeft = rvItemsCategoryModel.GetRVsLeft(itemModel.Id);
			// Only exactly zero unlocks the item; an item outside the RV category yields -1 and
			// just saves. If the unlocked item is the current selection, it is also equipped and
			// its unlock effect is requested.
			if (rvsLeft == 0)
			{
				itemModel.Unlock();
				if (selectedItem.Model != null && selectedItem.Id == itemModel.Id)
				{
					itemModel.Equip();
					GlobalMessagesHub.Instance.Dispatch(new RequestPlayUnlockedItemEffectMessage(itemModel));
				}

			} else {
				// This branch saves the partial count; on the other branch, GunModel.Unlock does
				// its own save.
				GameStateManager.Save();
			}
			GlobalMessagesHub.Instance.Dispatch(WatchedRvForItemMessage.instance);
		}
	}
}
