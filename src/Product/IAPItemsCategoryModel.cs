/*
 * Item category whose groups are each tied to an IAPModel. GetIapItems returns the items of the
 * first group whose IAP id matches, or null when none does. RegisterIAPs registers every group's
 * IAP model with IAP.
 */
using System;
using UnityEngine;
using Zaltarex.InAppPurchase;


namespace Product
{
	[CreateAssetMenu(menuName = "Hopeless/Setup/IAP Items Category Model")]
	public class IAPItemsCategoryModel : ItemsCategoryModelBase<IAPItemsCategoryModel.IAPItemsGroup>
	{
		public override ItemCategory Category { get{ return ItemCategory.IAP; } }


		public UnityEngine.Object[] GetIapItems(string iapId)
		{
			foreach (IAPItemsGroup itemsGroup in itemsGroups)
			{
				if (itemsGroup.iapModel.GetIapId() == iapId) return itemsGroup.items;
			}
			return null;
		}

		public void RegisterIAPs()
		{
			foreach (IAPItemsGroup itemsGroup in itemsGroups)
			{
				 IAP.RegisterIAP(itemsGroup.iapModel); 
			}
		}

		/// <summary>
		/// Adds nothing to the base text, which is the unlocked count for index 0 and the total for
		/// index 1.
		/// </summary>
		public override string GetText(int index = 0)
		{
			return base.GetText(index);
		}

		[Serializable]
		public class IAPItemsGroup : ItemsGroup
		{
			public IAPModel iapModel;
		}
	}
}
