/*
 * Lets the starter pack purchase go ahead only while its timeout is above zero. Clicks after that
 * do nothing.
 */
using Product.InAppPurchase;
using Zaltarex;
using Zaltarex.InAppPurchase.UI;

namespace Product.UI
{
	public class BuyStarterPackButton : IAPButton
	{
		public override void OnClick()
		{
			if (GameState.instance.StarterPackTimeout > 0)
				base.OnClick();
		}
	}
}
