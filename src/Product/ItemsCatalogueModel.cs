/*
 * Catalogue asset listing the item category assets and exposing them as IItemsCategoryModel
 * through a lazily built cast array. UnlockAllItems, run from the inspector context menu, unlocks
 * every item in every category.
 */
using System;
using UnityEngine;
using Zaltarex.Utils;

namespace Product
{
	[CreateAssetMenu(menuName = "Hopeless/Setup/Items Catalogue Model")]
	public class ItemsCatalogueModel : ScriptableObject
	{
		[SerializeField]
		[ImplementsAllInterfaces(typeof(IItemsCategoryModel))]
		private UnityEngine.Object[] itemsCategories;
		private IItemsCategoryModel[] _itemsCategories;

		private void SetItemsCategoryArray()
		{
			// The cast array is built once, on first access, so later changes to the serialized
			// list are not reflected.
			if (_itemsCategories != null) return;
			
			_itemsCategories = new IItemsCategoryModel[itemsCategories.Length];
			
			for (int i = 0; i < itemsCategories.Length; i++)
			{
				// An entry that does not implement the interface becomes null here.
				_itemsCategories[i] = itemsCategories[i] as IItemsCategoryModel;
			}
			
		}

		public IItemsCategoryModel[] ItemsCategories {
			get { 
				SetItemsCategoryArray();
				return _itemsCategories;
			} 			
		}

		[ContextMenu("Unlock all items")]
		public void UnlockAllItems()
		{
			foreach (var category in ItemsCategories){
				for (int i = 0; i < category.GetItemsCount(); i++){
				category.GetItemAt(i).Unlock();
				}
			}
		}
	}
	
}
