/*
 * Draw condition that holds when the coins controller's CanUnlockRandomItem result equals
 * drawIfCanUnlock, so it can show or hide either way.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.UI;

namespace Product.UI
{
	public class DrawIfCanUnlockRandomItem : ShouldDrawBase
	{
		[SerializeField]
		private CoinsItemsCategoryController coinsItemsCategoryController;
		[SerializeField]
		private bool drawIfCanUnlock;
		
		public override bool ShouldDraw(object message = null)
		{
			return drawIfCanUnlock == coinsItemsCategoryController.CanUnlockRandomItem();
		}

	}
}
