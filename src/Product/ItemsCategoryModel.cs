/*
 * Category model that is also a text model and gives item count and indexed item access;
 * ItemCategory lists Coins, RV, Boss and IAP.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.UI;

namespace Product{
	public interface IItemsCategoryModel : ITextModel{
		ItemCategory Category { get;}
		int GetItemsCount ();
		IItemModel GetItemAt (int index);
	}

	public enum ItemCategory{
		Coins, RV, Boss, IAP
	}
}
