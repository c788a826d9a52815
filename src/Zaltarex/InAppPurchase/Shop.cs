/*
 * Abstract singleton shop that keeps item configs in a dictionary keyed by id. The dictionary is
 * created empty in OnGameAwake, so GetItemConfig needs that call to have run first.
 */
using System.Collections.Generic;
using Zaltarex.Collections;
using Zaltarex.Config;
using Zaltarex.Reporting;
using UnityEngine;

namespace Zaltarex.InAppPurchase {
	public abstract class Shop : ScriptableSingleton<Shop> {
		protected Dictionary<string, ShopItemConfig> configs;

		public override void OnGameAwake() {
			base.OnGameAwake();
			configs = new Dictionary<string, ShopItemConfig>();
		}

		/// <summary>
		/// Returns null for an unknown id instead of throwing, so callers must handle a missing
		/// item.
		/// </summary>
		public virtual ShopItemConfig GetItemConfig(string id) {
			if (!configs.ContainsKey(id)) {
				return null;
			}

			return configs[id];
		}
	}
}
