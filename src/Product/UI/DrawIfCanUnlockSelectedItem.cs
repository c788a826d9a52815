/*
 * Draw condition that holds when the coins controller's CanUnlockSelectedItem result equals
 * drawIfCanUnlock, so one component can show or hide either way.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.UI;

namespace Product.UI
{
	public class DrawIfCanUnlockSelectedItem : ShouldDrawBase
	{
		[SerializeField]
		private CoinsItemsCategoryController coinsItemsCategoryController;
		[SerializeField]
		private bool drawIfCanUnlock;
		
		public override bool ShouldDraw(object message = null)
		{
			return drawIfCanUnlock == coinsItemsCategoryController.CanUnlockSelectedItem();
		}

	}
}
