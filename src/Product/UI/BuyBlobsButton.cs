/*
 * Sells a fixed number of blobs for coins. Price, amount and itemId all come from the UI
 * parameters. Buying one adds the blobs to the persistent balance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zaltarex;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Product.UI
{
	[RequireComponent(typeof(Button))]
	public class BuyBlobsButton : PurchaseWithCoinsButton, IUIScript
	{
		private int amount;

		public void Init(Dictionary<string, string> parameters)
		{
			if (parameters == null)
				return;

			if (parameters.ContainsKey("price"))
			{
				// int.Parse with AllowThousands accepts the current culture's group separators.
				// Text that is not a number throws FormatException.
				price = (uint) int.Parse(parameters["price"], System.Globalization.NumberStyles.AllowThousands);
			}
			if (parameters.ContainsKey("amount"))
			{
				amount = int.Parse(parameters["amount"], System.Globalization.NumberStyles.AllowThousands);
			}
			if (parameters.ContainsKey("itemId"))
			{
				itemId = parameters["itemId"];
			}
		}

		protected override void OnPurchased()
		{
			GameState.instance.Blobs += (uint) amount;
			
			// The stack is refilled only if it was filled empty, so the new blobs appear in the
			// stack right away.
			if (BlobsStack.shouldOpenShopIfEmpty)
				BlobsStack.Fill();
		}
	}
}
