/*
 * Draw condition that holds when the configured item's unlocked state matches drawIfUnlocked;
 * drawIfUnlocked defaults to false, so unless it is set the component draws for locked items.
 */
using System;
using UnityEngine;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.UI
{
	public class DrawIfItemUnlocked : ShouldDrawBase
	{
		[SerializeField]
		[ImplementsAllInterfaces(typeof(IItemModel))]
		private UnityEngine.Object itemModel;
		
		[SerializeField]
		private bool drawIfUnlocked;
		
		public override bool ShouldDraw(object message = null)
		{
			bool unlocked = (itemModel as IItemModel).IsUnlocked;
			return unlocked == drawIfUnlocked;
		}

	}
}
