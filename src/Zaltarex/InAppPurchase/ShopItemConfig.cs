/*
 * Scriptable asset for one shop item: an id, a currency and a price kept in an AntiPatchInt. The
 * price wrapper's integrity flag and report string are passed straight through for purchase
 * checks.
 */
using UnityEngine;
using Zaltarex.Utils;
using Zaltarex.UI;

namespace Zaltarex.InAppPurchase {
	[CreateAssetMenu(menuName = "Shop/Item Config")]
	public class ShopItemConfig : ZaltarexScriptableObject, ITextModel, IModel {
		[SerializeField] private string id;
		[SerializeField] private AntiPatchInt price;

		public Currency currency;

		public string Id { get { return id; } }

		public int Price {
			get {
				return price.Value;
			}

			set {
				price.Value = value;
			}
		}

		public bool IsSafeToUse { get { return price.IsSafeToUse; } }

		public string ToPatchReportString() {
			return price.ToPatchReportString();
		}

		/// <summary>
		/// The index is ignored and the raw price is shown, e.g. 1500 becomes "1500" with no
		/// separators.
		/// </summary>
		public string GetText(int index = 0) {
			return Price.ToString();
		}
	}
}
