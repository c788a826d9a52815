/*
 * Button that buys a shop item with in-game currency. A click runs AttemptPurchase, which checks
 * the Ganav flag, that the item exists, its price integrity and the price's sign. It then spends
 * from the stored balance and, if enabled, from the balance of the game in progress. On success it
 * plays effects, sends remote and analytics events through LogPurchaseEvents, raises
 * OnPurchasedEvent and may save state. On a shortfall it logs a low-funds event and shows the
 * currency's insufficient-funds popup with the amount still needed.
 */
using Zaltarex.Audio;
using Zaltarex.Config;
using Zaltarex.Engagement;
using Zaltarex.Reporting;
using Zaltarex.Social;
using Zaltarex.UI;
using Zaltarex.Utils;
using Fabric.Answers;
using Fabric.Crashlytics;
using UnityEngine;
using System.Collections.Generic;

namespace Zaltarex.InAppPurchase.UI {
	public class PurchaseWithCurrencyButton : OrderedClicksButton {
		/// <summary>
		/// Item reads the config through this model on each access rather than caching it.
		/// </summary>
		[SerializeField] ShopItemModelBase item;
		[SerializeField] AdjustableAudioClip purchaseSound;
		[SerializeField] GameObject purchaseEffect;

		[Tooltip("What kind of item does this button offer? e.g. booster, weapon, upgrade.")]
		public string itemType;
		[Tooltip("A unique id of the item that will show up in logs.")]
		public string itemId;

		public string biCategory;
		[SerializeField] bool alwaysGetIdFromConfig;
		[Tooltip("Check that to add the currency earned during the game that is now in progress to the available balance.")]
		[SerializeField] bool purchaseWithCurrentGameCurrency;

		[SerializeField] bool dismissPopupWhenPurchased;
		/// <summary>
		/// Makes the next successful purchase cost 0; OnPurchased clears it, so it covers one
		/// purchase only.
		/// </summary>
		[HideInInspector] public bool freeThisTime;
		[SerializeField] bool saveState = true;
		[SerializeField] bool reportEvent = true;

		public ShopItemConfig Item { get { return item.Item; } }

		/// <summary>
		/// Shared by every instance and reused between popups, so each low-funds call overwrites
		/// balanceNeeded.
		/// </summary>
		static Dictionary<string, string> insufficientFundsParameters = new Dictionary<string, string>();

		public event System.Action OnPurchasedEvent;
		public event System.Action<Dictionary<string, object>> OnFillPurchasedDataObject;

		protected void OnDestroy() {
			UIManager.OnPopupHidden -= OnLowFundsDismissed;
		}

		protected void OnEnable() {
			if (purchaseEffect != null) {
				purchaseEffect.SetActive(false);
			}
		}

		protected void OnDisable() {
			if (purchaseEffect != null) {
				purchaseEffect.SetActive(false);
			}
		}

		public override void OnClick() {
			AttemptPurchase();
		}

		public void AttemptPurchase() {
			// Once Ganav is set, every purchase attempt stops here without any event.
			if (GameState.Instance.Ganav) {
				return;
			}
			if (Item == null) {
				BI.Error("NullItem", "t:" + itemType + ";id:" + itemId + ";name:" + name);
				return;
			}
			// When itemId is empty or forced, it is filled from the config and written back to the
			// field, so later clicks reuse it.
			if (alwaysGetIdFromConfig || string.IsNullOrEmpty(itemId)) {
				itemId = Item.Id;
			}

			Dictionary<string, object> dictionaryObject = null;
			// The integrity check runs before the price is used; a failed check logs the patch
			// report and aborts.
			if (!Item.IsSafeToUse) {
				BI.Error("UnsafePrice", itemId + ":" + name + ":" + Item.ToPatchReportString());
				return;
			}

			int itemPrice = freeThisTime ? 0 : Item.Price;

			// A negative price always aborts after an error event. Some values also set Ganav and
			// mark engagement as Stranger: -10000 (remainder 0) and -19999 (remainder 9999)
			// trigger this, while -500 does not.
			if (itemPrice < 0) {
				BI.Error("NegativePrice", itemId + ":" + name + ":" + itemPrice);
				int absPrice = -itemPrice;
				if (itemPrice < -1000000 || absPrice % 10000 == 9999 || absPrice % 10000 == 0) {
					GameState.Instance.Ganav = true;
					GameState.Instance.ShopEngagement = GameState.ShopEngagementType.Stranger;
				}
				return;
			} else if (itemPrice == 0 && !freeThisTime) {
				BI.Error("ZeroPrice", itemId + ":" + name);
				return;
			}

			var currentBalance = CurrencyManager.GetBalance(Item.currency);
			// The current game's balance counts only when purchaseWithCurrentGameCurrency is set;
			// otherwise it adds 0.
			var currentGameBalance = purchaseWithCurrentGameCurrency ? CurrencyManager.GetBalanceInCurrentGame(Item.currency) : 0;
			// With price 100, a stored balance of 60 and a game balance of 50, the total of 110
			// covers the price: the stored 60 is spent in full and the remaining 40 is taken from
			// the game balance.
			if (currentBalance + currentGameBalance >= itemPrice) {
				if (currentBalance >= itemPrice) {
					bool spent = CurrencyManager.SpendAmount(Item.currency, itemPrice);
					// A failed spend aborts before any sound, event or save.
					if (!spent) {
						return;
					}
				} else {
					int amountNeedFromCurrentGameBalance = itemPrice - currentBalance;
					bool spent = CurrencyManager.SpendAmount(Item.currency, currentBalance);
					if (!spent) {
						return;
					}
					CurrencyManager.SpendAmountFromCurrentGameBalance(Item.currency, amountNeedFromCurrentGameBalance);
				}

				if (purchaseSound.clip) {
					AudioManager.PlayClip(purchaseSound);
				}

				// The event name uses the currency's enum value plus one, e.g. value 0 sends
				// SpentCredits1.
				RemoteCommunicationManager.SendEvent("SpentCredits" + ((int)Item.currency + 1), itemPrice);
				RemoteCommunicationManager.SendEvent("BoughtItem", itemId);

				OnPurchased();
				// currentBalance is the stored balance read before spending and is reported as
				// "size".
				LogPurchaseEvents(itemId, itemType, Item.currency, itemPrice, currentBalance, reportEvent, biCategory, OnFillPurchasedDataObject);
				if (saveState) {
					GameStateManager.Save();
				}
			} else {
				// "needed" is the true shortfall, counting the current game balance when it may pay.
				var needed = itemPrice - currentBalance - currentGameBalance;
				dictionaryObject = BI.GetDataObject();
				dictionaryObject["item"] = itemId;
				dictionaryObject["type"] = itemType;
				dictionaryObject["needed"] = needed;
				// The price is stored under a currency-specific field name supplied by
				// CurrencyManager.
				dictionaryObject[CurrencyManager.Instance.GetBIFieldForCurrency(Item.currency)] = itemPrice;
				dictionaryObject["size"] = currentBalance;
				BI.Event("LowFunds" + Item.currency, dictionaryObject);
				OnLowFunds(needed);
			}
		}

		/// <summary>
		/// Static and driven only by its arguments, so it needs no button instance.
		/// </summary>
		public static void LogPurchaseEvents(string itemId, string itemType, Currency currency, int itemPrice, int balanceBeforePurchase, bool reportEvent = true, string biCategory = null, System.Action<Dictionary<string, object>> FillPurchasedDataObject = null) {
			// FirstBuy is raised on the first paid purchase while engagement is below Buyer.
			// Engagement is then raised to Buyer, so later calls skip this block.
			if (GameState.Instance.ShopEngagement < GameState.ShopEngagementType.Buyer && itemPrice > 0) {
				GameState.Instance.ShopEngagement = GameState.ShopEngagementType.Buyer;
				var dictionaryObject = BI.GetDataObject();
				dictionaryObject["item"] = itemId;
				dictionaryObject["type"] = itemType;
				dictionaryObject[CurrencyManager.Instance.GetBIFieldForCurrency(currency)] = itemPrice;
				dictionaryObject["size"] = balanceBeforePurchase;
				BI.Event("FirstBuy", dictionaryObject);
				Crashlytics.Log("FirstBuy");
			}
			// reportEvent controls only the BI BoughtItem event; the Crashlytics log, the Answers
			// event and the spent-credits event still run.
			if(reportEvent) {
				var dictionaryObject = BI.GetDataObject();
				dictionaryObject["item"] = itemId;
				dictionaryObject["type"] = itemType;
				dictionaryObject[CurrencyManager.Instance.GetBIFieldForCurrency(currency)] = itemPrice;
				dictionaryObject["size"] = balanceBeforePurchase;
				// Lets subscribers add fields to the BoughtItem data before it is sent.
				if (FillPurchasedDataObject != null) {
					FillPurchasedDataObject(dictionaryObject);
				}
				BI.Event("BoughtItem", dictionaryObject);
			}
			Crashlytics.Log("BoughtItem");

			// Answers logging is skipped while Ganav is set; the "Item" value is biCategory when
			// given, else itemId.
			if (!GameState.Instance.Ganav) {
				var answerDictionaryObject = new Dictionary<string, object>();
				answerDictionaryObject.Add("Item", string.IsNullOrEmpty(biCategory) ? itemId : biCategory);
				answerDictionaryObject.Add(currency.ToString(), itemPrice);

				Answers.LogCustom("BoughtItem", answerDictionaryObject);
			}

			var facebookFriendlyDictionaryObject = new Dictionary<string, object>();
			facebookFriendlyDictionaryObject["fb_content_id"] = itemId;
			facebookFriendlyDictionaryObject["fb_content_type"] = itemType;
			FacebookController.LogEvent("fb_mobile_spent_credits", itemPrice, facebookFriendlyDictionaryObject);
		}

		protected virtual void OnPurchased() {
			if (dismissPopupWhenPurchased) {
				UIManager.instance.HideLastPopup();
			}
			if(OnPurchasedEvent != null) {
				OnPurchasedEvent();
			}

			// Only paid purchases log this event, using the configured item price.
			if (!freeThisTime) {
				FacebookController.LogEvent("fb_mobile_spent_credits", Item.Price, null);
			}
			// Clearing the flag here ends the single free purchase.
			freeThisTime = false;
			// Turning the effect off and on again restarts it, even if it is still showing from an
			// earlier purchase.
			if (purchaseEffect != null) {
				purchaseEffect.SetActive(false);
				purchaseEffect.SetActive(true);
			}
		}

		protected virtual void OnLowFunds(int balanceNeeded) {
			insufficientFundsParameters["balanceNeeded"] = balanceNeeded.ToString();

			UIManager.instance.ShowPopup(CurrencyManager.GetInsufficientFundsPopup(Item.currency), insufficientFundsParameters);

			// Handler added so it can remove itself once this currency's popup closes; OnDestroy
			// also removes it.
			UIManager.OnPopupHidden += OnLowFundsDismissed;
		}

		protected virtual void OnLowFundsDismissed(string popup) {
			// Hides of any other popup are ignored, so the handler stays subscribed until the
			// matching popup closes.
			if (popup != CurrencyManager.GetInsufficientFundsPopup(Item.currency)) {
				return;
			}
			UIManager.OnPopupHidden -= OnLowFundsDismissed;
		}

		protected string GetPriceString() {
			// Shows 0 while the next purchase is free; otherwise shows the configured price with
			// comma grouping.
			return (freeThisTime ? 0 : Item.Price).ToCommaDelimitedString();
		}

		protected string GetPriceString(int value) {
			return value.ToCommaDelimitedString();
		}
	}
}
