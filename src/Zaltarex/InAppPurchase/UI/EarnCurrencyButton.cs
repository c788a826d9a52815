/*
 * Button component that credits a set amount of a currency on each click, plays an optional sound
 * and can save game state. Init can override the amount and the currency from named parameters
 * before any click.
 */
using Zaltarex.Audio;
using Zaltarex.Config;
using Zaltarex.Reporting;
using Zaltarex.UI;
using Zaltarex.Utils;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Zaltarex.InAppPurchase.UI {
	[RequireComponent(typeof(Button))]
	public class EarnCurrencyButton : MonoBehaviour, IUIScript {
		public Currency currency;
		public ConfigurableInt amount;
		public bool withMultiplier;
		public bool saveState = true;
		public AdjustableAudioClip earnSound;

		private Button button;

		protected void Awake() {
			button = GetComponent<Button>();
			button.onClick.AddListener(OnClick);
		}

		public void OnClick() {
			CurrencyManager.EarnAmount(currency, amount, withMultiplier);
			// The sound is optional; an empty clip field skips playback.
			if (earnSound.clip) {
				AudioManager.PlayClip(earnSound);
			}
			if (saveState) {
				GameStateManager.Save();
			}
		}

		public void Init(Dictionary<string, string> parameters) {
			if (parameters == null) {
				return;
			}

			if (parameters.ContainsKey("amount")) {
				// The override is written into the configurable amount's staticValue; non-numeric
				// text makes int.Parse throw a FormatException.
				amount.staticValue = int.Parse(parameters["amount"]);
			}

			if (parameters.ContainsKey("currency")) {
				// The currency is changed only when the "currency" key is present; otherwise the
				// inspector value stays.
				currency = EnumUtils.ParseEnum<Currency>(parameters["currency"]);
			}

		}
	}
}
