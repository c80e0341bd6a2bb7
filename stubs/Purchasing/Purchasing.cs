// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that knows the configured products and answers every purchase unpaid, unless a test calls StandardPurchasingModule.TestOnly_SetPaying(true).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

	public enum InitializationFailureReason { NoProductsAvailable }

	public interface IPurchasingModule { }

	public interface IExtensionProvider { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		internal static bool paying;

		public static StandardPurchasingModule Instance() { return instance; }

		// Only tests call this: it makes purchases succeed (true) or answer unpaid again (false).
		public static void TestOnly_SetPaying(bool pay) { paying = pay; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (products.All(p => p.id != id)) products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; }
		public ProductType type { get; }

		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
	}

	public class ProductMetadata
	{
		// The stand-in store has no catalogue: every product costs what Unity's fake store shows.
		public string localizedPriceString { get { return "$0.01"; } }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		/// <summary>
		/// Always true in this stub; Unity IAP sets it from the product data the store returns.
		/// </summary>
		public bool availableToPurchase { get { return true; } }

		internal Product(ProductDefinition d) { definition = d; metadata = new ProductMetadata(); }
	}

	public class ProductCollection
	{
		public Product[] all { get; }

		internal ProductCollection(Product[] products) { all = products; }

		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }

		internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public static class UnityPurchasing
	{
		class Store : IStoreController, IExtensionProvider
		{
			readonly IStoreListener listener;

			public ProductCollection products { get; }

			public Store(IStoreListener l, ConfigurationBuilder b)
			{
				listener = l;
				products = new ProductCollection(b.products.Select(d => new Product(d)).ToArray());
			}

			public void InitiatePurchase(Product product)
			{
				if (product == null || !products.all.Contains(product)) { listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable); return; }
				if (!StandardPurchasingModule.paying) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				// This stub answers before InitiatePurchase returns and ignores ProcessPurchase's
				// result; in Unity IAP the answer comes later, and Pending keeps the purchase open
				// until ConfirmPendingPurchase is called.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// The listener is called before Initialize returns here; Unity IAP calls OnInitialized
			// or OnInitializeFailed later, once the store has answered.
			if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
			Store store = new Store(listener, builder);
			listener.OnInitialized(store, store);
		}
	}
}
