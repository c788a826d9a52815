/*
 * Drawable that is shown or hidden by ownership of the listed products. With showIfAnyOwned it
 * shows when any of them is owned; otherwise it shows when none is. ShouldDraw subscribes to
 * purchase notifications so that a matching purchase triggers a new draw check, and OnDestroy
 * removes the handlers.
 */
using Zaltarex.Collections;
using Zaltarex.Utils;
using Zaltarex.UI;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Zaltarex.InAppPurchase.UI {
	public class ShowIfIAPOwnedUI : DrawableBase, IUIScript {
		[Tooltip("If set, will read one product ID from the parameters passed to the IUIScript")]
		public string comZaltarexGameParameterName;

		public string[] comZaltarexGames;

		[Tooltip("If false, means show if none is owned")]
		public bool showIfAnyOwned = true;

		protected void OnDestroy() {
			IAP.OnItemPurchased -= OnItemPurchased;
			IAP.OnPuchasingInitialized -= CheckShouldDrawAgain;
		}

		public void Init(Dictionary<string, string> parameters) {
			if (parameters == null) {
				return;
			}

			if (parameters.ContainsKey(comZaltarexGameParameterName)) {
				// An empty array gets one slot so the parameter value can fill index 0; only index
				// 0 is ever replaced.
				if (comZaltarexGames.Length == 0) {
					comZaltarexGames = new string[1];
				}
				comZaltarexGames[0] = parameters.GetString(comZaltarexGameParameterName, comZaltarexGames[0]);
			}
		}

		private void OnItemPurchased(string id) {
			// IsAlive skips callbacks after the object is gone, and purchases of unlisted ids are
			// ignored.
			if (this.IsAlive() && comZaltarexGames.Contains(id)) {
				CheckShouldDrawAgain();
			}
		}

		public override bool ShouldDraw() {
			// Removing the handler before adding it keeps a single subscription however often
			// ShouldDraw runs.
			IAP.OnItemPurchased -= OnItemPurchased;
			IAP.OnItemPurchased += OnItemPurchased;
			if (!base.ShouldDraw()) {
				return false;
			}

			// With no product id, ownership is not checked and the mode flag alone decides.
			if (comZaltarexGames.Length == 0 || string.IsNullOrEmpty(comZaltarexGames[0])) {
				return showIfAnyOwned;
			}

			var userOwnsProduct = IAP.IsAnyOwned(comZaltarexGames);
			// True when ownership matches the mode, e.g. with showIfAnyOwned false and nothing
			// owned, the object shows.
			return showIfAnyOwned == userOwnsProduct;
		}
	}
}
