/*
 * Base for item categories whose items are split into serialized groups but addressed by one flat
 * index that runs through the groups in order. Subclasses choose the group type, which can carry
 * extra per-group data, and the category.
 */
using System;
using UnityEngine;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product
{
	public abstract class ItemsCategoryModelBase<T> : ScriptableObject, IItemsCategoryModel where T : ItemsCategoryModelBase<T>.ItemsGroup
	{
		[Serializable]
		public class ItemsGroup
		{
			[ImplementsAllInterfaces(typeof(IItemModel))]
			public UnityEngine.Object[] items;
		}		

		[SerializeField]
		protected T[] itemsGroups;
		public abstract ItemCategory Category { get; }

		public int GetItemsCount(){
			int count = 0;
			foreach (T itemsGroup in itemsGroups){
				count += itemsGroup.items.Length;
			}
			return count;
		}

		public IItemModel GetItemAt(int index){
			int count = 0;
			
			foreach (T itemsGroup in itemsGroups){
				// Skips a group when the index lies past its last slot. With group sizes 3 and 2,
				// index 4 skips the first group (0+3-1 < 4), count becomes 3, and the call returns
				// items[1] of the second group.
				if (count + itemsGroup.items.Length - 1 < index) {
					count += itemsGroup.items.Length;

				} else {
					return itemsGroup.items[index-count] as IItemModel;

				}
			}
			// An index at or beyond the total count falls back to the first item of the first
			// group.
			return itemsGroups[0].items[0] as IItemModel;
			
			
		}
		
		public virtual string GetText(int index = 0)
		{
			switch (index){
				// Index 0 gives the unlocked count and index 1 the total, both as strings; any
				// other index gives an empty string.
				case 0:
					return GetUnlockedItemsCount().ToString();
				case 1:
					return GetItemsCount().ToString();
			}

			return string.Empty;
		}

		private int GetUnlockedItemsCount()
		{
			int unlockedCount = 0;

			foreach (T itemsGroup in itemsGroups)
			{
				foreach (UnityEngine.Object item in itemsGroup.items)
				{
					if ((item as IItemModel).IsUnlocked) unlockedCount++;
				}
			}

			return unlockedCount;
		}
	}
	
}
