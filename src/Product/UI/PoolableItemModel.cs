/*
 * Pooled view object standing for one item. Activate takes the item model as its first parameter,
 * and the IItemModel members forward to that item. ReturnSelf deactivates the object.
 */
using UnityEngine;
using Zaltarex.Collections;
using Zaltarex.UI;

namespace Product.UI
{
	public class PoolableItemModel : MonoBehaviour, IPoolable, IItemModel
	{
		
		private ItemsCategoryModelComponent itemsCategoryModelComponent;
		private IItemModel itemModel;

		/// <summary>
		/// Looks up the ItemsCategoryModelComponent among the parents on first use and keeps it,
		/// searching again only while none has been found.
		/// </summary>
		public IItemsCategoryModel CategoryModel { get{
			if (itemsCategoryModelComponent == null){
				itemsCategoryModelComponent = GetComponentInParent<ItemsCategoryModelComponent>();
			}
			return itemsCategoryModelComponent;
		} }

		public string Id { get{ return itemModel.Id;} }
		public Sprite Icon { get{ return itemModel.Icon;} }
		public string Name { get{ return itemModel.Name; } }
		public bool IsUnlocked { get{ return itemModel.IsUnlocked; } }
		public bool IsEquipped { get{ return itemModel.IsEquipped; } }
		
		public void Unlock(){
			itemModel.Unlock();
		}

		public void Equip(){
			itemModel.Equip();
		}
		
		public int Activate(params object[] activateParams)
		{
			int index = 0;
			itemModel = activateParams[index++] as IItemModel;
			// Returns the number of parameters consumed, here 1.
			return index;
		}

		public void ReturnSelf()
		{
			gameObject.SetActive(false);
		}

		public Sprite GetSprite(int index = 0)
		{
			return Icon;
		}
	}
}
