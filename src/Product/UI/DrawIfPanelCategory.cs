/*
 * Draw condition that holds when the configured items panel's category model has the chosen
 * ItemCategory, inverted when drawIfInCategory is false; the panel must already have a category
 * model.
 */
using System;
using UnityEngine;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.UI
{
	public class DrawIfPanelCategory : ShouldDrawBase
	{
		[SerializeField]
		[ImplementsAllInterfaces(typeof(IItemsPanelModel))]
		private UnityEngine.Object itemsPanel;
		
		[SerializeField]
		private ItemCategory category;
		
		[SerializeField]
		private bool drawIfInCategory = true;
		
		public override bool ShouldDraw(object message = null)
		{
			bool inCategory = (itemsPanel as IItemsPanelModel).ItemsCategoryModel.Category == category;  
			return inCategory == drawIfInCategory;
		}

	}
}
