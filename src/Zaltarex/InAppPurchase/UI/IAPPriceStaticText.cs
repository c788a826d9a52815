/*
 * Text that shows a product's localized price, optionally scaled by a factor. Init can replace the
 * product id and the factor from named parameters and then calls RefreshValue, so the shown text
 * is rebuilt through GetText.
 */
using Zaltarex.Collections;
using Zaltarex.Reporting;
using Zaltarex.UI;
using Zaltarex.Utils;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

namespace Zaltarex.InAppPurchase.UI {
	public class IAPPriceStaticText : StaticText, IUIScript {
		public string comZaltarexGame;
		[Tooltip("If set, will read the product ID from the parameters passed to the IUIScript")]
		public string comZaltarexGameParameterName;
		[Tooltip("If set, will read the factor from the parameters passed to the IUIScript")]
		public string priceFactorParameterName;
		[Tooltip("If true, the factor is considered to be the discount factor, so the price will be divided by 1 minus the factor")]
		public bool reverseFactor;
		[Tooltip("Set this to get the price multiplied by a factor. Values other than 1 will remove the currency symbol")]
		public float priceFactor = 1f;

		public void Init(Dictionary<string, string> parameters) {
			if (parameters == null) {
				return;
			}

			bool shouldRefresh = false;
			if (!string.IsNullOrEmpty(comZaltarexGameParameterName) && parameters.ContainsKey(comZaltarexGameParameterName)) {
				comZaltarexGame = parameters.GetString(comZaltarexGameParameterName, comZaltarexGame);
				shouldRefresh = true;
			}
			if (!string.IsNullOrEmpty(priceFactorParameterName) && parameters.ContainsKey(priceFactorParameterName)) {
				priceFactor = parameters.GetFloat(priceFactorParameterName, priceFactor);
				shouldRefresh = true;
			}

			// Refreshes only when a relevant parameter was applied, so unrelated parameters cause
			// no redraw.
			if (shouldRefresh) {
				RefreshValue();
			}
		}

		public override string GetText() {
			// A factor of 1 keeps the store's own formatted string, currency symbol included.
			if (Mathf.Approximately(priceFactor, 1f)) {
				return IAP.GetLocalizedPriceString(comZaltarexGame);
			} else {
				float price = IAP.GetLocalizedPrice(comZaltarexGame);
				// The original fraction is kept and put back on the floored scaled price: 4.99
				// times 2 is 9.98, which floors to 9, giving 9.99. With reverseFactor and a factor
				// of 0.5, 4.99 / 0.5 also gives 9.99.
				float cents = price - Mathf.FloorToInt(price);
				if (reverseFactor) {
					price /= 1 - priceFactor;
				} else {
					price *= priceFactor;
				}
				price = Mathf.FloorToInt(price) + cents;
				// N2 gives two decimals and group separators in the current culture's format, with
				// no currency symbol.
				return price.ToString("N2");
			}
		}
	}
}
