/*
 * RV item category whose groups each carry the number of rewarded videos needed to unlock their
 * items.
 */
using System;
using UnityEngine;
using Zaltarex;

namespace Product
{
	[CreateAssetMenu(menuName = "Hopeless/Setup/RV Items Category Model")]
	public class RVItemsCategoryModel : ItemsCategoryModelBase<RVItemsCategoryModel.RVItemsGroup>
	{
		public override ItemCategory Category { get{ return ItemCategory.RV; } }

		public int GetRVsLeft(string itemId)
		{
			foreach (RVItemsGroup itemsGroup in itemsGroups)
			{
				foreach (UnityEngine.Object item in itemsGroup.items)
				{
					IItemModel itemModel = item as IItemModel;
					if (itemModel.Id == itemId)
					{
						int rvsToUnlock = itemsGroup.rvsToUnlock;
						int rvsWatched = 0;
						if (GameState.RvsWatchedPerItem.ContainsKey(itemId))
						{
							rvsWatched = GameState.RvsWatchedPerItem[itemId];
						}

						// For example, rvsToUnlock 3 with 1 watched gives 2. With no entry yet,
						// watched counts as 0, and an item not in any group gives -1.
						return rvsToUnlock - rvsWatched;
					}
				}
			}
			
			return -1;
		}

		public override string GetText(int index = 0)
		{
			// Index 2 reports the videos left for the current selection, so an item must be
			// selected because its Id is read. Other indices use the base counts.
			if (index == 2){
				SelectedItemModel selectedItemModel = ServiceLocator.Get<SelectedItemModel>();
				return GetRVsLeft(selectedItemModel.Id).ToString();
			} 
			
			return base.GetText(index);
		}

		[Serializable]
		public class RVItemsGroup : ItemsGroup
		{
			public int rvsToUnlock;
		}
	}
}
