/*
 * Purchase button for a real-money product, whose id suffix comes from the inspector or, through
 * Init, from a named parameter. A click either buys and then applies a chosen menu action, or buys
 * and, if a dismiss button is linked, closes that popup once the purchase-approved popup hides.
 */
using Zaltarex.Collections;
using Zaltarex.Reporting;
using Zaltarex.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using Zaltarex.Utils;

namespace Zaltarex.InAppPurchase.UI {
	public class IAPButton : OrderedClicksButton, IUIScript {
		[EnumBasedString(typeof(Menu))]
		public string afterPurchaseMenu;
		public UIManager.MenuAction afterPurchaseMenuAction;
		public DismissPopupButton dismissButton;

		[Tooltip("Enter the last part of the product id. For example, for com.zaltarex.mygame.doublecoins, just type 'doublecoins'")]
		public string comZaltarexGame = "comZaltarexGame";
		[Tooltip("If set, will read the product ID from the parameters passed to the IUIScript")]
		public string comZaltarexGameParameterName;

		protected override void Awake() {
			base.Awake();
		}

		public void Init(Dictionary<string, string> parameters) {
			if (parameters == null) {
				return;
			}

			// The id is replaced only when the key is present; GetString falls back to the current
			// value.
			if (parameters.ContainsKey(comZaltarexGameParameterName)) {
				comZaltarexGame = parameters.GetString(comZaltarexGameParameterName, comZaltarexGame);
			}
		}

		public override void OnClick() {
			// A menu other than none hands the after-purchase navigation to IAP.Purchase;
			// otherwise any popup dismissal is wired up here.
			if (!UIManager.IsNoneMenu(afterPurchaseMenu)) {
				IAP.Purchase(comZaltarexGame, afterPurchaseMenu, afterPurchaseMenuAction);
			} else {
				if (dismissButton != null) {
					// Removed before it is added, so repeated clicks before approval keep one
					// handler; removed in DismissPopup and when the button is destroyed.
					IAP.OnPurchaseApprovedPopupHiddenEvent -= DismissPopup;
					IAP.OnPurchaseApprovedPopupHiddenEvent += DismissPopup;
				}
				IAP.Purchase(comZaltarexGame);
			}
		}

		protected void OnDestroy() {
			IAP.OnPurchaseApprovedPopupHiddenEvent -= DismissPopup;
		}

		/// <summary>
		/// Unsubscribes itself first, so a later approval of another purchase does not trigger a
		/// second dismiss.
		/// </summary>
		private void DismissPopup() {
			IAP.OnPurchaseApprovedPopupHiddenEvent -= DismissPopup;
			dismissButton.Dismiss();
		}
	}
}
