// Stand-in for Unity IAP (UnityEngine.Purchasing) and the app store behind it: it answers unpaid, so a purchase fails and nothing is owned; only a test's own call to MarkBought makes a product bought.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public enum PurchaseProcessingResult { Complete, Pending }

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
		public string id { get; private set; }
		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
		public decimal localizedPrice { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
	}

	public class Product
	{
		/// <summary>
		/// Every product gets the same fixed metadata, 0.99 USD shown as "$0.99". Unity IAP fills
		/// price and currency from the store's catalogue.
		/// </summary>
		internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata { localizedPrice = 0.99m, localizedPriceString = "$0.99", isoCurrencyCode = "USD" }; }
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get { return true; } }
		public bool hasReceipt { get { return Store.bought.Contains(definition.id); } }
		public string receipt { get { return hasReceipt ? "{\"Store\":\"stand-in\"}" : null; } }
	}

	public class ProductCollection
	{
		internal readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
		public Product WithID(string id) { Product p; return products.TryGetValue(id, out p) ? p : null; }
		public Product[] all { get { return products.Values.ToArray(); } }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
		public Product purchasedProduct { get; private set; }
	}

	public interface IExtensionProvider {}
	public interface IPurchasingModule {}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type) { definitions.Add(new ProductDefinition(id, type)); return this; }
	}

	public static class UnityPurchasing
	{
		/// <summary>Connects to the store; the listener hears back on the spot.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var controller = new Store(listener);
			foreach (var d in builder.definitions) controller.products.products[d.id] = new Product(d);
			// Unity IAP reports initialization asynchronously once the store answers; here the
			// callback arrives before Initialize returns.
			listener.OnInitialized(controller, controller);
		}
	}

	/// <summary>The store: a purchase is paid only for a product the host marked bought.</summary>
	public class Store : IStoreController, IExtensionProvider
	{
		internal static readonly HashSet<string> bought = new HashSet<string>();
		readonly IStoreListener listener;

		internal Store(IStoreListener listener) { this.listener = listener; products = new ProductCollection(); }

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(string productId)
		{
			var product = products.WithID(productId);
			if (product == null) listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
			else if (!product.hasReceipt) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			else listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		/// <summary>
		/// This body is empty. In Unity IAP this call finishes a transaction left Pending; this
		/// stub keeps no pending purchases, so the call has no effect.
		/// </summary>
		public void ConfirmPendingPurchase(Product product) {}

		/// <summary>Host side: the player has paid for this product (a test's own call).</summary>
		public static void MarkBought(string productId) { bought.Add(productId); }

		/// <summary>Host side: forgets every payment, for a fresh start.</summary>
		public static void Reset() { bought.Clear(); }
	}
}
