/*
 * Products are entered into a static table of store id and product type while the game loads. When
 * the global hub reports that the game has loaded, the handler unsubscribes, adds every registered
 * product to one store configuration and starts the connection, so products registered after that
 * are not offered. Once the store connects, the controller is kept statically, the subclass writes
 * ownership into GameState and the state is saved. Until then, ownership checks return false,
 * prices return zero or an empty string, and purchases only log an error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Zaltarex.Messages;
using Zaltarex.Reporting;
using Zaltarex.UI;

namespace Zaltarex.InAppPurchase {
	/// <summary>
	/// In-app purchases through the store. Products are registered (RegisterIAP) while the game
	/// loads and the store is connected once it has loaded. Callers name products by the last part
	/// of their id (e.g. "noads"); the store knows them with the game's namespace in front. A
	/// completed purchase raises OnItemPurchased and dispatches IAPPurchasedMessage.
	/// </summary>
	public abstract class IAP : MonoBehaviour, IStoreListener, IMessageHandler {

		public static event Action<string> OnItemPurchased;
		public static event Action OnPuchasingInitialized;
		public static event Action OnPurchaseApprovedPopupHiddenEvent;

		/// <summary>
		/// Keyed by full store id; registering the same id again replaces its type, so the last
		/// call wins.
		/// </summary>
		private static readonly Dictionary<string, ProductType> registeredIAPs = new Dictionary<string, ProductType>();
		private static IAP instance;
		private static IStoreController controller;
		/// <summary>
		/// Holds the short id, then the menu and its action, for one pending purchase only. Each
		/// call to the three-argument Purchase overwrites it, and the default value (null key)
		/// means that nothing is pending.
		/// </summary>
		private static KeyValuePair<string, KeyValuePair<string, UIManager.MenuAction>> afterPurchase;

		public static bool IsConnectionInitialized {
			get { return controller != null; }
		}

		/// <summary>
		/// The short id is appended to the prefix with no separator added.
		/// </summary>
		public static string PrependGameNamespace(string id) {
			return IAPConfig.NAMESPACE_PREFIX + id;
		}

		public static void RegisterIAP(IAPModel iapModel) {
			RegisterIAP(iapModel.GetIapId(), iapModel.IsConsumable());
		}

		public static void RegisterIAP(string id, bool consumable) {
			registeredIAPs[PrependGameNamespace(id)] = consumable ? ProductType.Consumable : ProductType.NonConsumable;
		}

		/// <summary>Takes the full store id; false while the store is not connected.</summary>
		public static bool IsOwned(string productId) {
			if (!IsConnectionInitialized) {
				return false;
			}
			var product = controller.products.WithID(productId);
			return product != null && product.hasReceipt;
		}

		public static bool IsAnyOwned(string[] ids) {
			foreach (var id in ids) {
				// Short ids get the prefix before lookup; the loop stops at the first owned
				// product.
				if (IsOwned(PrependGameNamespace(id))) {
					return true;
				}
			}
			return false;
		}

		public static void Purchase(string id) {
			if (!IsConnectionInitialized) {
				BI.Error("PurchaseNotInitialized", id);
				return;
			}
			BI.Event("PurchaseStarted", new Dictionary<string, object> { { "id", id } });
			controller.InitiatePurchase(PrependGameNamespace(id));
		}

		/// <summary>Once this purchase completes, the menu action is done with the menu (e.g. a thank-you popup).</summary>
		public static void Purchase(string id, string afterPurchaseMenu, UIManager.MenuAction afterPurchaseMenuAction) {
			// Stored before the purchase starts so that ProcessPurchase can match the completed
			// product against this key.
			afterPurchase = new KeyValuePair<string, KeyValuePair<string, UIManager.MenuAction>>(id, new KeyValuePair<string, UIManager.MenuAction>(afterPurchaseMenu, afterPurchaseMenuAction));
			Purchase(id);
		}

		public static float GetLocalizedPrice(string id) {
			var product = IsConnectionInitialized ? controller.products.WithID(PrependGameNamespace(id)) : null;
			// Zero both when the store is not connected and when the product is unknown; the
			// decimal price is narrowed to float.
			return product == null ? 0f : (float)product.metadata.localizedPrice;
		}

		public static string GetLocalizedPriceString(string id) {
			var product = IsConnectionInitialized ? controller.products.WithID(PrependGameNamespace(id)) : null;
			return product == null ? string.Empty : product.metadata.localizedPriceString;
		}

		/// <summary>Writes what the player owns into GameState.</summary>
		public abstract void UpdatePurchasesInState();

		protected virtual void Awake() {
			instance = this;
			DontDestroyOnLoad(this);
			GlobalMessagesHub.Instance.Subscribe<GameLoadedMessage>(this);
		}

		public void OnMessage<T>(T message) where T : class {
			// An exact type match, so subclasses of GameLoadedMessage do not start the store.
			// Unsubscribing first ensures the connection is started only once.
			if (message.GetType() == typeof(GameLoadedMessage)) {
				GlobalMessagesHub.Instance.Unsubscribe<GameLoadedMessage>(this);
				var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
				foreach (var iap in registeredIAPs) {
					builder.AddProduct(iap.Key, iap.Value);
				}
				UnityPurchasing.Initialize(this, builder);
			}
		}

		public void OnInitialized(IStoreController storeController, IExtensionProvider extensions) {
			// Set before UpdatePurchasesInState, because IsOwned reads this controller to see
			// receipts.
			controller = storeController;
			UpdatePurchasesInState();
			GameStateManager.Save();
			if (OnPuchasingInitialized != null) {
				OnPuchasingInitialized();
			}
		}

		public void OnInitializeFailed(InitializationFailureReason error) {
			BI.Error("IAPInit", error.ToString());
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
			// Strips the prefix by its length; for example, a store id of the prefix plus "noads"
			// yields "noads".
			var id = e.purchasedProduct.definition.id.Substring(IAPConfig.NAMESPACE_PREFIX.Length);
			BI.Event("Purchased", new Dictionary<string, object> { { "id", id } });
			if (OnItemPurchased != null) {
				OnItemPurchased(id);
			}
			UpdatePurchasesInState();
			GameStateManager.Save();
			GlobalMessagesHub.Instance.Dispatch(new IAPPurchasedMessage(id));
			// The pending action runs only for its own product, but it is cleared after any
			// completed purchase, so completing a different product discards it.
			if (afterPurchase.Key == id) {
				UIManager.instance.DoMenuAction(afterPurchase.Value.Value, afterPurchase.Value.Key);
			}
			afterPurchase = default(KeyValuePair<string, KeyValuePair<string, UIManager.MenuAction>>);
			if (OnPurchaseApprovedPopupHiddenEvent != null) {
				OnPurchaseApprovedPopupHiddenEvent();
			}
			// Reports the purchase as fully processed, so the store does not keep it pending.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason reason) {
			BI.Error("PurchaseFailed", (product == null ? "?" : product.definition.id) + " " + reason);
		}
	}

	/// <summary>A purchase completed; Id is the last part of the product id.</summary>
	public class IAPPurchasedMessage {
		public IAPPurchasedMessage(string id) {
			Id = id;
		}

		public string Id { get; private set; }
	}
}
