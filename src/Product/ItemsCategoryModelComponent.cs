/*
 * Component that forwards every IItemsCategoryModel member to the Model assigned to it, so scene
 * objects can expose a category; each call throws until Model is set.
 */
using UnityEngine;
using Zaltarex.UI;

namespace Product
{
	public class ItemsCategoryModelComponent : MonoBehaviour, IItemsCategoryModel
	{
		public IItemsCategoryModel Model { private get; set; }

		public ItemCategory Category { get{ return Model.Category; } }

		public int GetItemsCount()
		{
			return Model.GetItemsCount();
		}

		public IItemModel GetItemAt(int index)
		{
			return Model.GetItemAt(index);
		}

		public string GetText(int index = 0)
		{
			return Model.GetText(index);
		}
	}
}
