/*
 * Draw condition comparing the selected item's category with the chosen ItemCategory, inverted
 * when drawIfInCategory is false.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.UI
{
	public class DrawIfSelectedItemCategory : ShouldDrawBase
	{
		
		[SerializeField]
		private ItemCategory category;

		[SerializeField]
		private bool drawIfInCategory = true;

		private SelectedItemModel selectedItem;

		protected void Awake()
		{
			selectedItem = ServiceLocator.Get<SelectedItemModel>();
		}
		
		public override bool ShouldDraw(object message = null)
		{
			// An empty selection counts as not in the category, so with drawIfInCategory false the
			// component draws while nothing is selected.
			bool inCategory = selectedItem.Model != null && selectedItem.ItemCategory.Category == category;  
			return inCategory == drawIfInCategory;
		}

	}
}
