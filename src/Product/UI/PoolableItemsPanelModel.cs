/*
 * Pooled panel that shows one category's items. Activate takes the items array, the category model
 * and the panel index, in that order. It returns the items it borrowed earlier to its child
 * GameObjectPool and borrows one PoolableItemModel per item. It then points the
 * ItemsCategoryModelComponent at the category so item views can reach it through their parents.
 */
using UnityEngine;
using Zaltarex.Collections;
using Zaltarex.UI;

namespace Product.UI
{
	public class PoolableItemsPanelModel : UIView, IPoolable, IItemsPanelModel
	{
		[SerializeField]
		private ItemsCategoryModelComponent itemsCategoryModelComponent;
		private IItemsCategoryModel itemsCategory;
		private IItemModel[] items;
		private GameObjectPool itemsPool;
		private int panelIndex;

		public IItemsCategoryModel ItemsCategoryModel { get{ return itemsCategory;}}
		public int Index { get{ return panelIndex; } }
		public IItemModel[] Items { get { return items; } }

		protected override void Awake()
		{
			base.Awake();
			GetPool();
		}

		public int Activate(params object[] activateParams)
		{
			int index = 0;
			items = activateParams[index++] as IItemModel[];
			itemsCategory = activateParams[index++] as IItemsCategoryModel;
			// The third parameter must be a boxed int; null or any other type makes this cast
			// throw.
			panelIndex = (int)activateParams[index++];
			// Guard for activation before Awake has found the pool; a reused panel returns the
			// items of its earlier activation.
			if (itemsPool == null){
				GetPool();
			} else {
				itemsPool.ReturnAll();
			}
			
			PopulateItems();			
			itemsCategoryModelComponent.Model = itemsCategory;
			
			// Returns 3, the number of parameters consumed.
			return index;
		}

		public void ReturnSelf()
		{
			gameObject.SetActive(false);
		}
		
		private void GetPool()
		{
			itemsPool = GetComponentInChildren<GameObjectPool>();
			itemsPool.ReturnAll();
		}
		
		private void PopulateItems()
		{
			// A null items array throws here, as happens when the first parameter is not an
			// IItemModel[].
			foreach (IItemModel itemModel in items){		
				itemsPool.Borrow<PoolableItemModel>(itemModel);
			}
		}
	}
}
